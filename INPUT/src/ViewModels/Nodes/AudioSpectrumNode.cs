/*
 * Defines a node whose settings (optional output width and height, a single-image flag and a
 * visualization record) are stored in JSON and edited through a settings dialog, and whose output
 * is typed as image or image/media file. CreateData turns the current settings into node data, and
 * OnShowSettings lets the user change them through the dialog.
 */
using System.Threading.Tasks;
using Norderio.Ffmpeg.Models;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.Audio;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.Views.Mapping;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Output dimensions are user-set, so the node asks for the original dimensions to be shown.
/// </summary>
[Description("Audio Spectrum")]
[Localization(LocalizationKey.MiddleNode_AudioSpectrum_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.VideoStreamAnalysis)]
[ShowOriginalDimensions]
public class AudioSpectrumNode : BaseNode
{
    /// <summary>
    /// Null means no explicit width was set; CreateData then uses the visualization's default size
    /// unless both Width and Height are set.
    /// </summary>
    [Localization(LocalizationKey.MiddleNode_AudioSpectrum_SpectrumWidth_Text)]
    [JsonProperty(PropertyName = "SpectrumWidth")]
    public int? Width
    {
        get;
        set;
    }

    [Localization(LocalizationKey.MiddleNode_AudioSpectrum_SpectrumHeight_Text)]
    [JsonProperty(PropertyName = "SpectrumHeight")]
    public int? Height
    {
        get;
        set;
    }

    [JsonProperty(nameof(AsSingleImage))]
    public bool AsSingleImage
    {
        get;
        set;
    }

    /// <inheritdoc />
    protected override INodeData CreateData() => new AudioSpectrumNodeData(this, this.OutputTypes)
    {
        Size = this.Width is int width && this.Height is int height ? new(width, height) : this.Visualization.DefaultSize(this.AsSingleImage),
        AsSingleImage = this.AsSingleImage,
        Visualization = this.Visualization with
        {
            Source = this
        }
    };

    /// <inheritdoc />
    protected override async Task OnShowSettings()
    {
        // Both services are resolved on every call, so each dialog session works on the view model
        // instance the locator returns.
        Locator.GetRequiredServices(out IDialogService dialogService, out AudioVisualizationSettingsViewModel viewModel);

        // The dialog gets a record copy, so edits made before cancelling never reach the node's
        // own Visualization.
        viewModel.Visualization = this.Visualization with { };
        viewModel.AsSingleImage = this.AsSingleImage;
        // Dimensions are shown as invariant-culture text; null becomes a null string, meaning an
        // empty field.
        viewModel.Width = this.Width?.ToString(CultureInfo.InvariantCulture);
        viewModel.Height = this.Height?.ToString(CultureInfo.InvariantCulture);

        // A false dialog result returns before any write-back, leaving every setting as it was.
        if (!await dialogService.ShowDialog(viewModel).ConfigureAwait(false))
        {
            return;
        }

        // The node takes its own copy, so later edits to the view model do not change the node.
        this.Visualization = viewModel.Visualization with { };
        this.AsSingleImage = viewModel.AsSingleImage;
        // Empty or non-numeric text parses to null, for example "abc" gives a null Width, which
        // makes CreateData fall back to the default size.
        this.Width = int.TryParse(viewModel.Width, NumberStyles.Integer, CultureInfo.InvariantCulture, out int width) ? width : null;
        this.Height = int.TryParse(viewModel.Height, NumberStyles.Integer, CultureInfo.InvariantCulture, out int height) ? height : null;
    }

    /// <summary>
    /// A new node starts with a spectrum visualization.
    /// </summary>
    [JsonProperty(nameof(Visualization))]
    public AudioVisualizationBase Visualization { get; set; } = new AudioSpectrumVisualization();

    public override bool ShowSettings { get; } = true;

    /// <inheritdoc />
    [JsonProperty(nameof(OutputTypes))]
    public override NodeDataTypes OutputTypes { get; } = NodeDataTypes.Image | NodeDataTypes.ImageOrMediaFile;
}

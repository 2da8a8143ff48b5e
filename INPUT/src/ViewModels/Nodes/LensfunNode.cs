/*
 * Holds the settings of an image node as JSON-persisted values: K1, K2, a crop factor, a scale and
 * a list of distortion lines. The settings dialog gets copies of these values as invariant-culture
 * strings. The node parses the strings back only when the dialog is confirmed. CreateData then
 * copies the numeric values into a LensfunNodeData for processing.
 */
using INPUT.Imaging.LensCorrection;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.ViewModels.Settings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// With opt-in serialization, only members marked JsonProperty are saved, so ShowSettings is not
/// persisted.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Description("Lensfun")]
[Localization.Localization(Properties.LocalizationKey.MiddleNode_LensCorrection_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Lensfun)]
[ShowImagePreview]
public class LensfunNode : BaseNode
{
    public override bool ShowSettings => true;

    [JsonProperty("K1")]
    public double K1 { get; set; }

    [JsonProperty("K2")]
    public double K2 { get; set; }

    [JsonProperty("CropFactor")]
    public double CropFactor { get; set; } = 0.5;

    [JsonProperty("Scale")]
    public double Scale { get; set; } = 0.5;

    /// <summary>
    /// Starts as an empty array so it is never null, and only the confirmed dialog replaces it.
    /// </summary>
    [JsonProperty("Lines")]
    public IReadOnlyList<DistortionLine> Lines { get; private set; } = Array.Empty<DistortionLine>();

    protected override async Task OnShowSettings()
    {
        Locator.GetRequiredServices(out IDialogService dialogService, out LensfunSettingsViewModel viewModel);
        // Values are formatted with the invariant culture, matching the invariant parse below.
        viewModel.K1 = this.K1.ToString(CultureInfo.InvariantCulture);
        viewModel.K2 = this.K2.ToString(CultureInfo.InvariantCulture);
        viewModel.CropFactor = this.CropFactor.ToString(CultureInfo.InvariantCulture);
        viewModel.Scale = this.Scale.ToString(CultureInfo.InvariantCulture);
        viewModel.Node = this;
        viewModel.Lines.AddRange(this.Lines);
        // Cancelling leaves every property unchanged, because values are copied back only on a
        // true result.
        if (await dialogService.ShowDialog(viewModel).ConfigureAwait(false))
        {
            // Parsing expects invariant text, so "0.25" is read as a quarter while "0,25" is
            // rejected.
            this.K1 = double.Parse(viewModel.K1, CultureInfo.InvariantCulture);
            this.K2 = double.Parse(viewModel.K2, CultureInfo.InvariantCulture);
            this.Scale = double.Parse(viewModel.Scale, CultureInfo.InvariantCulture);
            this.CropFactor = double.Parse(viewModel.CropFactor, CultureInfo.InvariantCulture);
            // ToList copies the lines, so later edits to the view model's collection do not reach
            // the node.
            this.Lines = viewModel.Lines.ToList();
        }
    }

    /// <summary>
    /// Copies the four numeric settings into the data object along with this node.
    /// </summary>
    protected override INodeData CreateData() => new LensfunNodeData(this)
    {
        K1 = this.K1,
        K2 = this.K2,
        Scale = this.Scale,
        CropFactor = this.CropFactor
    };
}

/*
 * Declares processing-node view models for concatenation, cropping, a raw-arguments node,
 * decimation and deinterlacing. Each turns its user-editable properties into a node-data object in
 * CreateData. The concatenate and crop nodes also have private async methods that open a settings
 * dialog and copy the edited values back only when the dialog returns true, so cancelling leaves
 * the node unchanged. ConcatenateNode builds its data through an explicit INode.GetData that takes
 * a lookup of data already built for other nodes, and its CreateData calls that with an empty
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using INPUT.ViewModels.Dialogs.Nodes;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.ViewModels.Settings;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[Description("Stitch Together")]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.SaveClippedSections)]
[INPUT.Localization.Localization(LocalizationKey.MiddleNode_Concatenate_Text)]
public class ConcatenateNode : OrderedConsumingNode<OrderedInput>, INode
{

    /// <summary>
    /// If true, then gaps in date/time from each input will be outputted to the output file
    /// </summary>
    [JsonProperty(PropertyName = "MaintainGapDateTime")]
    public bool MaintainGapDateTime { get; set; }    

    /// <summary>
    /// If true, duplicate frames are added to the output video to account for frame gaps in the video
    /// </summary>
    [JsonProperty(PropertyName = "HoldGapFrames")]
    public bool HoldGapFrames { get; set; }


    /// <summary>
    /// OrderedInputIndexes keeps each ordered item's NodePathIndex in the current order; three
    /// items ordered with indexes 2, 0 and 1 give the list [2, 0, 1].
    /// </summary>
    INodeData INode.GetData(IReadOnlyDictionary<INode, INodeData> nodeDataContext)
    {
        var orderedInputs = OrderedInputs(nodeDataContext);
        var node = new ConcatenateNodeData(this, OutputTypes, orderedInputs)
        {
            MaintainGapDateTime = this.MaintainGapDateTime,
            HoldGapFrames = this.HoldGapFrames,
            OrderedInputIndexes = OrderedItems.Select(x => x.NodePathIndex).ToList()
        };
        return node;
    }

    /// <summary>
    /// Returns the DTO representation of this INPUT node
    /// </summary>
    protected override INodeData CreateData()
    {
        // The cast is needed because GetData is implemented explicitly; an empty lookup means no
        // other node's data is supplied to OrderedInputs.
        return ((INode)this).GetData(new Dictionary<INode, INodeData>());
    }

    public override bool ShowSettings { get; } = true;

    private async Task ShowCustomSettings()
    {
        Lib.Locator.GetRequiredServices(out IDialogService dialogService, out IServiceProvider services);
        // ActivatorUtilities fills the view model's constructor from the service provider and
        // passes this node as the extra argument.
        var viewModel = ActivatorUtilities.CreateInstance<ConcatenateSettingsViewModel>(services, this);
        // With ConfigureAwait(false) the code after the dialog may resume on a different thread,
        // so the property writes below may not run on the caller's thread.
        var dialog = await dialogService.ShowDialog(viewModel).ConfigureAwait(false);
        if (!dialog)
            return;
        // ToList takes a copy, so later edits to the view model's collection do not change the
        // node's order.
        OrderedItems = viewModel.OrderedItems.ToList();
        MaintainGapDateTime = viewModel.MaintainGapDateTime;
        HoldGapFrames = viewModel.HoldGapFrames;
    }
}

[INPUT.Localization.Localization(LocalizationKey.MiddleNode_Crop_Text)]
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[System.ComponentModel.Description("Crop")]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.CropVideo)]
[INPUT.ViewModels.Settings.ShowImagePreview]
public class CropNode : BaseNode
{
    /// <summary>
    /// Returns the DTO representation of this node
    /// </summary>
    protected override INodeData CreateData()
    {
        // Size, X and Y go to the data as stored, so the dialog or property grid is the only place
        // they are checked.
        return new CropNodeData(this, Size, X, Y, OutputTypes);
    }

    [INPUT.Localization.Localization(LocalizationKey.Size_Text)]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Size")]
    [INPUT.Lib.ComponentModel.NoPresetSizes]
    [INPUT.Lib.ComponentModel.UpdatesPreviewImage]
    public INPUT.Lib.Settings.FfmpegSize Size { get; set; }


    /// <summary>
    /// X and Y are strings rather than numbers, default to "0" and are marked Required, so an empty
    /// value fails validation.
    /// </summary>
    [INPUT.Localization.Localization(LocalizationKey.MiddleNode_Crop_X_Text)]
    [Newtonsoft.Json.JsonProperty(PropertyName = "X")]
    [INPUT.Lib.ComponentModel.UpdatesPreviewImage]
    [System.ComponentModel.DataAnnotations.Required]
    public string X { get; set; } = "0";

    [INPUT.Localization.Localization(LocalizationKey.MiddleNode_Crop_Y_Text)]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Y")]
    [INPUT.Lib.ComponentModel.UpdatesPreviewImage]
    [System.ComponentModel.DataAnnotations.Required]
    public string Y { get; set; } = "0";

    public override bool ShowSettings { get; } = true;

    private async Task ShowCustomSettings()
    {
        // The view model comes from the locator and is seeded from the node's current Size, X and
        // Y before the dialog opens.
        Lib.Locator.GetRequiredServices(out IDialogService dialogService, out CropSettingsViewModel viewModel);
        viewModel.Node = this;
        viewModel.Width = Size.Width;
        viewModel.Height = Size.Height;
        viewModel.X = X;
        viewModel.Y = Y;
        var dialog = await dialogService.ShowDialog(viewModel).ConfigureAwait(false);
        if (!dialog)
            return;
        // The size is replaced with a new FfmpegSize built from the dialog's width and height only
        // after a true dialog result.
        Size = new FfmpegSize(viewModel.Width, viewModel.Height);
        X = viewModel.X;
        Y = viewModel.Y;
    }
}

[INPUT.Localization.Localization(LocalizationKey.MiddleNode_Special_Text)]
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Description("Special")]
public class CustomNode : RawArgumentsNode
{
    /// <summary>
    /// Turning settings on in the constructor makes ShowSettings return true for every new
    /// CustomNode and raises the change notification for bindings.
    /// </summary>
    public CustomNode()
    {
        ShowCustomSettings();
    }
    private void ShowCustomSettings()
    {
        _ShowSettings = true;
        OnPropertyChanged(nameof(ShowSettings));
    }

    private bool _ShowSettings;

    public override bool ShowSettings => _ShowSettings;
}

[Description("Decimate")]
[INPUT.Localization.Localization(LocalizationKey.MiddleNode_Decimate_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.UsefulVideoFilters)]
public class DecimateNode : BaseNode
{
    /// <summary>
    /// The Range attribute limits Threshold to 0 through 100 inclusive; the value is passed
    /// unchanged to DecimateNodeData.
    /// </summary>
    [INPUT.Localization.Localization(LocalizationKey.MiddleNode_Decimate_Threshold_Text)]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Threshold")]
    [System.ComponentModel.DataAnnotations.Range(0, 100)]
    public double Threshold { get; set; }

    protected override INPUT.Lib.NodeData.INodeData CreateData()
    {
        return new DecimateNodeData(this, Threshold, OutputTypes);
    }

    public override bool ShowSettings { get; } = true;
}

[Description("Deinterlace")]
[INPUT.Localization.Localization(LocalizationKey.MiddleNode_Deinterlace_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.VideoQualityImprovers)]
public class DeinterlaceNode : BaseNode
{
    [JsonProperty(PropertyName = "Mode")]
    public DeinterlaceOption Mode { get; set; }

    /// <summary>
    /// No settings panel is shown, yet Mode is still saved and passed into the data.
    /// </summary>
    public override bool ShowSettings { get; } = false;

    protected override INodeData CreateData() => new DeinterlaceNodeData(this, OutputTypes, Mode);
}

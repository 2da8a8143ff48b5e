/*
 * Describes a resize node with an optional target size and an interpolation method that defaults
 * to bicubic. Both are passed into a ResizeNodeData when the node's data is built.
 */
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Properties;
using System.ComponentModel;
namespace INPUT.ViewModels.Nodes;

[Description("Resize")]
[Localization(LocalizationKey.MiddleNode_Resize_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Resize)]
[Settings.ShowImagePreview]
public class ResizeNode : BaseNode
{
    [Localization(LocalizationKey.Size_Text)]
    [JsonProperty(nameof(Size))]
    [AllowUnset]
    [UpdatesPreviewImage]
    public FfmpegSize? Size { get; set; }

    protected override INodeData CreateData()
    {
        // The explicit enum cast converts by underlying numeric value, so each member of the
        // property's enum must match the Lib.Settings member with the same value. A null Size
        // becomes the default FfmpegSize.
        return new ResizeNodeData(this, Size.GetValueOrDefault(), (Lib.Settings.InterpolationMethod)InterpolationMethod, OutputTypes);
    }

    [Localization(LocalizationKey.MiddleNode_Resize_InterpolationMethod_Text)]
    [JsonProperty(nameof(InterpolationMethod))]
    public InterpolationMethod InterpolationMethod { get; set; } = InterpolationMethod.Bicubic;

    public override bool ShowSettings => true;
}

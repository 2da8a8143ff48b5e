/*
 * Describes a pad node whose settings are a target size and X and Y expression strings. Only the
 * members marked with JsonProperty are serialized. When the node's data is built, these values and
 * the node's output types go into a PadNodeData.
 */
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Properties;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
[Description("Pad")]
[Localization(LocalizationKey.MiddleNode_Pad_Text)]
[NodeType(NodeTypeEnum.Standard)]
[NodeDescription(LicenseFeature.Pad)]
[Settings.ShowImagePreview]
[Settings.ShowPadHowToText]
public class PadNode : BaseNode
{
    [Localization(LocalizationKey.Size_Text)]
    [JsonProperty(nameof(Size))]
    [NoPresetSizes]
    [UpdatesPreviewImage]
    public FfmpegSize? Size { get; set; }

    protected override INodeData CreateData()
    {
        // A null Size is passed on as the default FfmpegSize value rather than failing.
        return new PadNodeData(this, Size.GetValueOrDefault(), X, Y, OutputTypes);
    }

    public override bool ShowSettings => true;

    [Localization(LocalizationKey.MiddleNode_Pad_X_Text)]
    [JsonProperty(nameof(X))]
    [UpdatesPreviewImage]
    [Required]
    public string X { get; set; } = Media.MediaTypes.Pad[0].X;

    [Localization(LocalizationKey.MiddleNode_Pad_Y_Text)]
    [JsonProperty(nameof(Y))]
    [UpdatesPreviewImage]
    [Required]
    public string Y { get; set; } = Media.MediaTypes.Pad[0].Y;
}

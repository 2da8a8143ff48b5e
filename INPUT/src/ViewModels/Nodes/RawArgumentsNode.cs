/*
 * Describes an advanced node holding free-text input and output argument strings. It passes them,
 * with the output types, into a RawArgumentsNodeData without checking them.
 */
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.NodeData;
using Newtonsoft.Json;
using INPUT.Localization;
using INPUT.Properties;
using System.ComponentModel;
namespace INPUT.ViewModels.Nodes;

[Description("Raw Arguments")]
[Localization(LocalizationKey.MiddleNode_RawArguments_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.RawArguments)]
public class RawArgumentsNode : BaseNode
{
    [Localization(LocalizationKey.MiddleNode_RawArguments_RawInputArguments_Text)]
    [JsonProperty(nameof(RawInputArguments))]
    public string? RawInputArguments { get; set; }

    [Localization(LocalizationKey.MiddleNode_RawArguments_RawOutputArguments_Text)]
    [JsonProperty(nameof(RawOutputArguments))]
    public string? RawOutputArguments { get; set; }

    protected override INodeData CreateData()
    {
        // Either string may be null; it is passed through as is.
        return new RawArgumentsNodeData(this, RawInputArguments, RawOutputArguments, OutputTypes);
    }

    public override bool ShowSettings => true;
}

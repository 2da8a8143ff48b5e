/*
 * Declares an advanced, license-gated node that consumes all of its inputs and hands its work to
 * MergeStreamsNodeData.
 */
using System.ComponentModel;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.NodeData;
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes;

[Description("Merge Streams")]
[Localization(LocalizationKey.MiddleNode_MergeStreams_Text)]
[NodeType(NodeTypeEnum.Advanced)]
[NodeDescription(LicenseFeature.MergeStreamsNode)]
public class MergeStreamsNode : BaseNode, IConsumeAllInputs
{
    /// <summary>
    /// A get-only property with no initializer or constructor assignment, so it is always false.
    /// </summary>
    public override bool ShowSettings { get; }

    protected override INodeData CreateData() => new MergeStreamsNodeData(this);
}

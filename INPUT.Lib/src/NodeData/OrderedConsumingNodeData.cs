using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.NodeData;

public abstract class OrderedConsumingNodeData : BaseNodeData
{
    /// <summary>
    /// The input sequence is copied once, so later changes to the caller's collection are not seen.
    /// </summary>
    protected OrderedConsumingNodeData(object source, NodeDataTypes outputTypes, IEnumerable<INodeData> files) : base(source, outputTypes)
    {
        Guard.IsNotNull(files);
        FileList = files.ToList();
    }

    /// <summary>
    /// The list of files to ordered (or unordered) by this node.
    /// </summary>
    public IReadOnlyList<INodeData> FileList { get; }

    /// <summary>
    /// Empty by default; it is set independently and is not checked against the length of FileList.
    /// </summary>
    public IReadOnlyList<int> OrderedInputIndexes { get; set; } = [];
}

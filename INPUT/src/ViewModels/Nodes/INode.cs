/*
 * Defines how nodes produce data; by default the overload that takes a context ignores it.
 */
using INPUT.Lib.NodeData;
using System.Collections.Generic;

namespace INPUT.ViewModels.Nodes;

public interface INode
{
    INodeData GetData();
    public INodeData GetData(IReadOnlyDictionary<INode, INodeData> nodeDataContext) => GetData();
}

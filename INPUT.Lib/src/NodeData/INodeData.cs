/*
 * Node data with a source object, equatable against other INodeData.
 */
namespace INPUT.Lib.NodeData;

public interface INodeData : IEquatable<INodeData>
{
    object Source { get; }
}

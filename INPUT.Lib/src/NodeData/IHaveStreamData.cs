/*
 * Yields stream input nodes for a given file input node.
 */
namespace INPUT.Lib.NodeData;

public interface IHaveStreamData
{
    IEnumerable<StreamInputNodeData> Streams (FileInputNodeData fileNodeData);
}

/*
 * Exposes output types as NodeDataTypes flags, which may combine several kinds.
 */
namespace INPUT.Lib.NodeData;

public interface IHaveOutputType
{
    NodeDataTypes OutputTypes { get; }
}

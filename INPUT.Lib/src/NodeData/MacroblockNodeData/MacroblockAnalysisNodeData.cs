/*
 * Base record for macroblock nodes; equality compares Source and exact runtime type.
 */
namespace INPUT.Lib.NodeData.MacroblockNodeData;

public record MacroblockAnalysisNodeData(object? Source) : INodeData
{
	public bool Equals(INodeData? other) => other is MacroblockAnalysisNodeData x && Equals(x);
}

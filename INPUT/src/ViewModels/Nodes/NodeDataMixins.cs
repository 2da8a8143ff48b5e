/*
 * Recovers the input node behind node data by casting its Source, throwing on null data or any
 * other source.
 */
using INPUT.Lib.NodeData;

namespace INPUT.ViewModels.Nodes;

internal static class NodeDataMixins
{
	public static IInputNode
	GetNode( this INodeData? nodeData )
	{
		ArgumentNullException.ThrowIfNull( nodeData );
		
		if ( nodeData.Source is IInputNode iin )
		{
			return iin;
		}
		
		throw new InvalidOperationException( $"Node data source is not an {nameof(IInputNode)}. Source is {nodeData.GetType().FullName}" );
	}
}

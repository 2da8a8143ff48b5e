/*
 * Diagram data source for a history event, exposing an observable node list through
 * IDiagramDataSource. The constructor rejects a null serializer or localizer with
 * ArgumentNullException. Event and Nodes are toolkit-generated observable properties, and the
 * private group node supplies data records keyed by the node's own reference.
 */
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Diagram;
using Telerik.Windows.Diagrams.Core;
using NodesModel = INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Workflows;

public partial class HistoryReportImageViewModel : ObservableObject, IDiagramDataSource
{
	public HistoryReportImageViewModel(ISerializer serializer, ILocalizer localizer)
	{
		ArgumentNullException.ThrowIfNull(serializer);
		Serializer = serializer;

		ArgumentNullException.ThrowIfNull(localizer);
		Loc = localizer;
	}

	private record NodeData(object Source) : INodeData
	{
		public bool Equals(INodeData? other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Equal only when both wrap the same source, since == on object operands compares
			// references.
			return other is NodeData data && data.Source == Source;
		}
	}

	#region IDiagramDataSource

	object IDiagramDataSource.Nodes => Nodes;

	#endregion IDiagramDataSource

	private ISerializer Serializer { get; }
	public IReadOnlyList<NodesModel.IInputNode> InputSets { get; private set; } = [];
	private ILocalizer Loc { get; }

	[ObservableProperty]
	private HistoryEvent _Event = null!;

	[ObservableProperty]
	private IReadOnlyList<NodesModel.INode> _Nodes = [];

	private class InputGroupNode : BaseInputNode
	{
		public int Number { get; set; }
		public override string Name { get; set; } = string.Empty;

		public override NodeDataTypes OutputTypes { get; }

		/// <summary>
		/// Each node's data wraps the node itself, so data built from two different nodes never
		/// compares equal.
		/// </summary>
		protected override INodeData CreateData()
		{
			return new NodeData(this);
		}
	}
}

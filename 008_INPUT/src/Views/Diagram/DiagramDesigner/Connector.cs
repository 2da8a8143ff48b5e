using System;

namespace INPUT.Views.Diagram.DiagramDesigner
{
	/// <summary>
	/// allowAutoConnect controls whether the added item may be connected automatically.
	/// </summary>
	public delegate IDiagramItem AddInputItem(ViewModels.Nodes.IInputNode node, bool allowAutoConnect);

	public enum ArrowSymbol
	{
		None,
		Arrow,
		Diamond
	}

	/// <summary>
	/// Orientation of a connector to a designer item
	/// </summary>
	public enum ConnectorOrientation
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// This is a flags enum, and Both is Source | Sink. Test roles with HasFlag.
	/// </summary>
	[Flags]
	public enum ConnectorRoles
	{
		None = 0,
		Source = 1 << 0,
		Sink = 1 << 1,
		Both = Source | Sink,
	}

	public interface IConnectorLocator
	{
		/// <summary>
		/// Returns null when no connector with that role is found.
		/// </summary>
		ConnectorInfo? Find(object source, ConnectorRoles role);

		event EventHandler PositionChanged;
	}
}

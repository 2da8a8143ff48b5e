using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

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

	/// <summary>
	/// A point on a node view where links start (Source) or end (Sink).
	/// </summary>
	public class Connector : Control
	{
		public static readonly DependencyProperty RoleProperty =
			DependencyProperty.Register(nameof(Role), typeof(ConnectorRoles), typeof(Connector), new PropertyMetadata(ConnectorRoles.None));

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(nameof(Orientation), typeof(ConnectorOrientation), typeof(Connector), new PropertyMetadata(ConnectorOrientation.None));

		public ConnectorRoles Role
		{
			get => (ConnectorRoles)GetValue(RoleProperty);
			set => SetValue(RoleProperty, value);
		}

		public ConnectorOrientation Orientation
		{
			get => (ConnectorOrientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		/// <summary>
		/// The designer item the connector belongs to; null outside a designer canvas.
		/// </summary>
		public DiagramItem? ParentDiagramItem => FindAncestor<DiagramItem>();

		/// <summary>
		/// The nearest element that can find connectors, such as the designer canvas or the file list.
		/// </summary>
		public IConnectorLocator Locator => FindAncestor<IConnectorLocator>()
			?? throw new InvalidOperationException("The connector is not inside a connector locator.");

		/// <summary>
		/// The connector's centre in the coordinates of the designer canvas it is drawn on.
		/// </summary>
		public ConnectorInfo GetInfo()
		{
			Point centre = new(ActualWidth / 2, ActualHeight / 2);
			Visual? canvas = FindAncestor<DesignerCanvas>() ?? (Visual?)Application.Current?.MainWindow;
			Point position = canvas is not null && canvas.IsAncestorOf(this)
				? TransformToAncestor(canvas).Transform(centre)
				: centre;
			return new ConnectorInfo { Position = position, Orientation = Orientation };
		}

		/// <summary>
		/// Pressing a source connector on a designer canvas starts dragging a new link.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			if (Role.HasFlag(ConnectorRoles.Source) && FindAncestor<DesignerCanvas>() is { } canvas
				&& AdornerLayer.GetAdornerLayer(canvas) is { } layer)
			{
				ConnectorAdorner adorner = new(canvas, this);
				layer.Add(adorner);
				adorner.CaptureMouse();
				adorner.LostMouseCapture += (_, _) => layer.Remove(adorner);
				e.Handled = true;
			}
		}

		private T? FindAncestor<T>() where T : class
		{
			DependencyObject? current = VisualTreeHelper.GetParent(this);
			while (current is not null && current is not T)
			{
				current = VisualTreeHelper.GetParent(current);
			}

			return current as T;
		}
	}
}

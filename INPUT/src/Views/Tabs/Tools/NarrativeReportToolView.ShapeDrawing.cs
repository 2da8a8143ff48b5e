/*
 * Draws new shapes on the report diagram, keeps the ribbon tabs in step with the selection and
 * collects item moves. Pressing a palette element whose Tag holds a RadDiagramShape arms that
 * template in _ActiveShape. When the diagram next loses mouse capture, a shape spanning the stored
 * start point to the release point is built, styled and added. Unless it is a text shape, it is
 * grouped with the shapes lying inside it. Bounds changes of non-text items gather in
 * _DiagramItemMoveDictionary and are reported through DiagramItemMoved on the next lost capture.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Controls.TelerikExtensions;
using INPUT.Converters;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.Views.Tabs.Tools;

internal partial class NarrativeReportToolView :
	IRecipient<SaveReportMessage>,
	IRecipient<IsShowingDialogMessage>,
	IRecipient<NarrativeReportPushUndoMessage>
{
	private void Diagram_OnSelectionChanged( object sender, SelectionChangedEventArgs e ) {
		// Clearing before AddRange makes the view model list mirror the current diagram selection
		// instead of accumulating earlier ones.
		ViewModel.SelectedShapesAndConnections.Clear();

		ViewModel.SelectedShapesAndConnections.AddRange( diagram.SelectedItems );

		// The shape check comes first, so a selection holding both shapes and connectors opens the
		// shape format tab; with neither, the Home tab is shown.
		if( ViewModel.ShapeSelected ) {
			formatShapeMenu.IsSelected = true;
			formatArrowMenu.IsSelected = false;
		} else if( ViewModel.ConnectorSelected ) {
			formatShapeMenu.IsSelected = false;
			formatArrowMenu.IsSelected = true;
		} else {
			formatShapeMenu.IsSelected = false;
			formatArrowMenu.IsSelected = false;
			homeMenu.IsSelected = true;
		}

	}

	private void Diagram_OnDrop( object sender, DragEventArgs e ) {
		ViewModel.EditorDropCommand.Execute( e );
		// Dropping ends any armed drawing tool, so the next lost capture will not create a shape.
		_ActiveShape = null;
		base.Cursor = System.Windows.Input.Cursors.Arrow;
		_ItemDropped = true;
	}


	private void UIElement_OnMouseLeftButtonDown( object sender, MouseButtonEventArgs e ) {
		var button = sender as FrameworkElement;

		if( button is not null ) {
			// Set the shape being drawn
			if( button.Tag is RadDiagramShape shape ) {
				_ActiveShape = shape;
				if( _ActiveShape is not null ) {
					ViewModel.IsDrawing = true;

					// Show the shapes layer
					ViewModel.ToggleShapesLayer( true );
					drawingDiagram.Cursor = System.Windows.Input.Cursors.Cross;
					diagram.Cursor = System.Windows.Input.Cursors.Cross;
					diagram.ActiveTool = MouseTool.PointerTool;
					diagram.SelectedItem = null;
				}
			}
		}
	}

	// True when the item lies wholly inside the drawn rectangle.
	private static bool ShapeBounds( Rect itemBounds, Rect drawnBounds ) => drawnBounds.Contains( itemBounds );

	/// <summary>
	/// The text tool's transparent brushes are set after the template copy, so they override the
	/// template's border and background.
	/// </summary>
	private void SetShapeProperties( RadDiagramShape shape ) {
		if( _ActiveShape is not null ) {
			shape.Geometry = _ActiveShape.Geometry;
			shape.BorderBrush = _ActiveShape.BorderBrush;
			shape.Background = _ActiveShape.Background;
			shape.StrokeThickness = _ActiveShape.StrokeThickness;
			shape.Stroke = _ActiveShape.Stroke;
			shape.BorderThickness = _ActiveShape.BorderThickness;
			shape.StrokeDashArray = _ActiveShape.StrokeDashArray;
		}

		if( _IsTextTool ) {
			shape.BorderBrush = new SolidColorBrush( Colors.Transparent );
			shape.Background = new SolidColorBrush( Colors.Transparent );
		}


		// Default connectors are turned off because the caller adds its own single centred
		// connector.
		shape.UseDefaultConnectors = false;


		// Set the font defaults
		shape.FontSize = ViewModel.GetFontSizeFromPoint( ViewModel.DefaultShapeFontSize );
		shape.Foreground = ViewModel.DefaultShapeForeground;
		if( ViewModel.DefaultShapeFontFamily is not null ) {
			shape.FontFamily = ViewModel.DefaultShapeFontFamily;
		}
		shape.IsConnectorsManipulationEnabled = false;
		shape.IsRotationEnabled = false;
		shape.IsInEditMode = _IsTextTool;
		shape.FontWeight = ViewModel.DefaultShapeBold ? FontWeights.Bold : FontWeights.Normal;
		shape.FontStyle = ViewModel.DefaultShapeItalics ? FontStyles.Italic : FontStyles.Normal;

		// Every drawn shape gets this handler, so arrow keys nudge the selection while the shape
		// has focus.
		shape.KeyDown += Shape_KeyDown;

	}

	private void Shape_KeyDown( object sender, KeyEventArgs e ) {
		if( sender is RadDiagramItem ) {
			// Nudge runs once per selected item with a parameter such as "Left, pixels", so an
			// arrow key moves the whole selection and is marked handled.
			foreach( RadDiagramItem item in diagram.SelectedItems.OfType<RadDiagramItem>() ) {
				Key key = e.Key;
				bool isArrowKey = key is Key.Left or Key.Up or Key.Right or Key.Down;

				if( isArrowKey ) {
					DiagramCommands.Nudge.Execute(
						$"{e.Key}, pixels",
						item
					);

					e.Handled = true;
				}
			}
		}
	}

	private void Diagram_OnLostMouseCapture( object sender, MouseEventArgs e ) {
		// Each recorded Id is looked up and reported once, then the dictionary is cleared so a
		// finished drag is not reported again.
		if( _DiagramItemMoveDictionary.Any() ) {
			foreach( var item in _DiagramItemMoveDictionary ) {
				var shape = diagram.DiagramItems().SingleOrDefault( x => x.Id == item.Key );

				DiagramItemMoved( shape );
			}

			_DiagramItemMoveDictionary.Clear();
		}

		if( _ActiveShape is not null ) {
			ViewModel.IsDrawing = false;
			// Rect normalises its two corners, so dragging up-left still gives a positive size:
			// start (100,80) and end (40,20) give a 60×60 rectangle at (40,20).
			_EndPoint = e.MouseDevice.GetPosition( diagram );

			RadDiagramShape shape = new();

			SetShapeProperties( shape );
			shape.PropertyChanged += DiagramItem_PropertyChanged;

			Rect shapeLocation = new Rect( _StartPoint, _EndPoint );
			// A connector at offset (0.5,0.5) sits at the shape's centre; the Guid, with hyphens
			// replaced by underscores, keeps each name unique.
			shape.Connectors.Add( new RadDiagramConnector {
				Offset = new Point( 0.5, 0.5 ),
				Name = "Connector_" + Guid.NewGuid().ToString().Replace( '-', '_' )
			} );
			shape.Width = shapeLocation.Width;
			shape.Height = shapeLocation.Height;

			IShape createdShape = diagram.AddShape( shape, shapeLocation.TopLeft );
			diagram.SelectedItem = shape;
			if( _IsTextTool ) {
				// Text shape Ids are recorded so DiagramItem_PropertyChanged ignores their bounds
				// changes.
				_TextShapes.Add( shape.Id );
			}

			createdShape.IsInEditMode = _IsTextTool;
			createdShape.IsEditable = true;

			// Items with exactly the new shape's width and height are skipped, which leaves the
			// new shape out of its own group; Contains needs the item wholly inside.
			if( !_IsTextTool ) {
				// Get the shapes that are inside the drawn rectangle
				List<IDiagramItem> groupItems = diagram.DiagramItems()
					.Where( x =>
						x is RadDiagramShapeBase xShape &&
						( xShape.Height != shape.Height ||
						xShape.Width != shape.Width ) &&
						ShapeBounds( xShape.Bounds, shape.Bounds )
				).ToList();

				// If any enclosed item is already grouped, only the new shape joins the first such
				// group; otherwise a new group takes all enclosed items and the new shape.
				if( groupItems.Any() ) {
					// Loop through to see if any of the shapes are contained in a group already
					if( groupItems.Any( x => x.ParentGroup != null ) ) {
						string? groupName = groupItems.First( x => x.ParentGroup != null ).ParentGroup.Name;

						// Add to the group
						diagram.Groups.SingleOrDefault( x => x.Name == groupName ).AddToGroup( [shape] );
					} else {
						// Create a new group and add all the shapes
						IGroup group = diagram.Group( Guid.NewGuid().ToString() );

						// Add all the shapes to the group
						foreach( IDiagramItem? groupItem in groupItems ) {
							group.AddToGroup( groupItem );
						}

						// Add the newly drawn shape
						group.AddToGroup( shape );
					}
				}

			}

			// Resetting these means each drawing needs a fresh palette click.
			_IsTextTool = false;
			base.Cursor = System.Windows.Input.Cursors.Arrow;
			_ActiveShape = null;
			diagram.ActiveTool = MouseTool.PointerTool;
		}
	}

	private void DiagramItem_PropertyChanged( object? sender, PropertyEventArgs e ) {
		bool isBoundsChange = e.PropertyName == "Bounds";
		if( isBoundsChange && sender is IDiagramItem item ) {
			// Repeated Bounds events for one item overwrite its entry, so only the latest bounds
			// are kept, one per item.
			if( !_TextShapes.Contains( item.Id ) ) {
				if( _DiagramItemMoveDictionary.ContainsKey( item.Id ) ) {
					_DiagramItemMoveDictionary[item.Id] = item.Bounds;
					return;
				}

				_DiagramItemMoveDictionary.Add( item.Id, item.Bounds );
			}
		}
	}
}

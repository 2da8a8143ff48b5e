/*
 * Handles mouse presses and drags on a view that lays a diagram over a rich text editor, deciding
 * when the view model's shapes layer is shown or hidden and which diagram item is selected.
 * Presses and moves hit-test the pointer against diagram connections and the smallest enclosing
 * shape; a hit selects that item's group, or the item itself, and shows the layer. Drag handlers
 * show the layer during a drag and toggle it again on drop or cancel. New diagram items are hooked
 * for property changes; new connections are capped, styled and grouped unless the diagram is
 * loading. The handlers share the view's flags _ActiveShape, _IsTextTool, _IsLine, _ItemDropped
 * and the _IsDiagramLoading counter.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Controls.TelerikExtensions;
using INPUT.Messages;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.RichTextBoxUI;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Model.Styles;
using ArgumentException = System.ArgumentException;
using RadRichTextBox = Telerik.Windows.Controls.RadRichTextBox;

namespace INPUT.Views.Tabs.Tools;

/// <summary>
///     Interaction logic for NarrativeReportToolView.xaml
/// </summary>
internal partial class NarrativeReportToolView : UserControl,
    IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
{
    /// <summary>
    /// Runs as a tunnelling event, before the controls under the pointer handle the press. Steps
    /// run in order: forward a double click, turn snapping off under Ctrl, sync the colour picker,
    /// take the early exits that hide the layer, then hit-test and select.
    /// </summary>
    private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // A double or triple click is forwarded to the view model, but the handler does not
        // return, so the checks below still run for the same press.
        if (e.ClickCount > 1)
        {
            Console.WriteLine("Editor click.");
            ViewModel.DocumentDoubleClicked(sender, e);
        }

        // Holding either Ctrl key turns snap-to-items off; nothing in these handlers turns it back
        // on.
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            diagram.IsSnapToItemsEnabled = false;

        var isDiagramSurface = e.MouseDevice.Target is DiagramSurface;
        // The picker shows the fore colour of the paragraph at the caret as it stands when this
        // handler runs, not necessarily at the clicked point.
        var paragraphStyle =
            editor.Document.CaretPosition.GetCurrentParagraphBox()
                .AssociatedParagraph
                .Style;
        PageFormattingColorPicker.SelectedColor = paragraphStyle.SpanProperties.ForeColor;

        if (e.MouseDevice.Target is Canvas)
        {
            // A press on a Canvas that is not the diagram surface, outside pan mode and with the
            // text tool off, hides the layer and ends the handler.
            if (!isDiagramSurface &&
                diagram.ActiveTool != MouseTool.PanTool)
            {
                if (!_IsTextTool)
                {
                    ViewModel.ToggleShapesLayer(false);
                    return;
                }
            }
        }

        var isImage = e.MouseDevice.Target is Image;
        // The diagram shape's text presenter is recognised by its runtime type name, so it counts
        // as text like a TextBlock.
        var isTextBlock = e.MouseDevice.Target is TextBlock ||
                          e.MouseDevice.Target.GetType().Name ==
                          $"RadDiagramShapeTextPresenter";
        // With no active shape, a press on the empty diagram surface hides a visible layer, except
        // in pan mode.
        if (ReferenceEquals(_ActiveShape, null) && isDiagramSurface)
            if (ViewModel.ShapesLayerVisible &&
                diagram.ActiveTool != MouseTool.PanTool)
            {
                ViewModel.ToggleShapesLayer(false);
                return;
            }

        // While the layer is hidden, both a connection and a shape can be hit; the shape check
        // runs second and overwrites SelectedItem, so a shape wins when both are under the
        // pointer.
        if (!ViewModel.ShapesLayerVisible)
        {
            var mousePoint =
                e.MouseDevice.GetPosition(diagram);

            // Check for hit at the mouse point. If we find a connection return its group, or the connection itself if not.
            var connection = diagram.Connections.FirstOrDefault(x =>
                DiagramUtils.IsPointInsideConnection(x, mousePoint));

            if (connection != null)
            {
                diagram.SelectedItem = connection.ParentGroup != null
                    ? connection.ParentGroup
                    : connection;

                ViewModel.ToggleShapesLayer(true);
            }

            // Check for hit at the mouse point. If we find a shape return its group, or the shape itself if not.
            var shape = GetSmallestShapeWherePointIsInsideShape(mousePoint);
            if (!ReferenceEquals(shape, null))
            {
                if (shape.ParentGroup != null)
                    Console.WriteLine($"Select the shape's group: {shape.Content} => {shape.ParentGroup.Name}");
                else
                    Console.WriteLine($"Select the shape: {shape.Content}");

                diagram.SelectedItem = shape.ParentGroup != null
                    ? shape.ParentGroup
                    : shape;

                ViewModel.ToggleShapesLayer(true);
            }
        }
        else if (e.MouseDevice.Target is not Shape && !isTextBlock && !isImage &&
                 diagram.ActiveTool == MouseTool.PointerTool && ReferenceEquals(_ActiveShape, null))
        {
            ViewModel.ToggleShapesLayer(false);
        }
    }

    private void UIElement_OnPreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
        // For as long as the drag continues, the layer is forced visible and IsDrawing is cleared.
        if (e.Action == DragAction.Continue)
        {
            if (!ViewModel.ShapesLayerVisible)
                ViewModel.ToggleShapesLayer(true);
            ViewModel.IsDrawing = false;
        }

        // Consistently check for drag/drop events.
        if (e.Action is DragAction.Drop or DragAction.Cancel)
        {
            if (ViewModel.ShapesLayerVisible)
                ViewModel.ToggleShapesLayer(false);
        }
    }

    /// <summary>
    /// This bubbling handler runs after the preview handler for the same drag, which toggles the
    /// layer off on drop or cancel. This branch acts only if the layer still reports visible at
    /// that point.
    /// </summary>
    private void UIElement_OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
        // Consistently check for drag/drop events.
        if (e.Action is DragAction.Drop or DragAction.Cancel)
        {
            if (ViewModel.ShapesLayerVisible)
                ViewModel.ToggleShapesLayer(true);
        }
    }

    /// <summary>
    ///     This event is invoked whenever the diagram items change and groups new connections with the existing items
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Diagram_OnItemsChanging(object sender, DiagramItemsChangingEventArgs e)
    {
        // Any removal of items asks the view model to suppress its next scroll.
        if (e.OldItems.Any()) ViewModel.PreventNextScroll(null, true);

        // _IsDiagramLoading is read atomically as a counter; while it is above zero, new items are
        // only hooked for property changes. Items with string content also have their Id recorded
        // in _TextShapes, and no styling or grouping takes place.
        if (Interlocked.Read(ref _IsDiagramLoading) > 0)
        {
            foreach (var item in e.NewItems)
                if (item is IDiagramItem diagramItem)
                {
                    diagramItem.PropertyChanged += DiagramItem_PropertyChanged;
                    if (diagramItem.Content != default)
                        if (diagramItem.Content.GetType() == typeof(string))
                            _TextShapes.Add(diagramItem.Id);
                }
        }
        else
        {
            foreach (var item in e.NewItems)
            {
                // Dropped shapes get their properties from SetShapeProperties only while
                // _ItemDropped is set.
                if (item is RadDiagramShape radDiagramShape && _ItemDropped) SetShapeProperties(radDiagramShape);

                var radDiagramConnection = item as RadDiagramConnection;
                if (!ReferenceEquals(radDiagramConnection, null))
                {
                    // Plain lines get no caps at either end; otherwise both caps follow the view
                    // model's arrow settings.
                    if (_IsLine)
                    {
                        radDiagramConnection.SourceCapType = CapType.None;
                        radDiagramConnection.TargetCapType = CapType.None;
                    }
                    else
                    {
                        radDiagramConnection.SourceCapType = ViewModel.ArrowSourceCapType;
                        radDiagramConnection.TargetCapType = ViewModel.ArrowTargetCapType;
                    }

                    // Colours, cap sizes and thickness come from the view model only when no undo
                    // is executing; caps above are set either way.
                    if (UndoRedoManager.IsUndoExecuting is false)
                    {
                        radDiagramConnection.Stroke = new SolidColorBrush(ViewModel.ArrowBorderColor);
                        radDiagramConnection.Background = new SolidColorBrush(ViewModel.ArrowBackgroundColor);
                        radDiagramConnection.TargetCapSize = new Size(ViewModel.ArrowTargetCapSize,
                            ViewModel.ArrowTargetCapSize);
                        radDiagramConnection.SourceCapSize = new Size(ViewModel.ArrowSourceCapSize,
                            ViewModel.ArrowSourceCapSize);
                        radDiagramConnection.StrokeThickness = ViewModel.ArrowLineThickness;
                    }

                    radDiagramConnection.PropertyChanged += DiagramItem_PropertyChanged;

                    // After a connection is added, the tool switches back to the pointer.
                    diagram.ActiveTool = MouseTool.PointerTool;
                    // The query is lazy, so each Any, First and foreach below re-reads the current
                    // diagram items.
                    var items = diagram.DiagramItems().Where(x => !x.Equals(radDiagramConnection));

                    if (!items.Any()) continue;
                    // If no other item is grouped, a new GUID-named group takes every item plus
                    // the connection, so three loose shapes become one group of four. Otherwise
                    // the connection joins the group of the first grouped item.
                    if (!items.Any(x => x.ParentGroup != null))
                    {
                        var groupName = Guid.NewGuid().ToString();
                        var group = diagram.Group(groupName, []);
                        foreach (var i in items) group.AddToGroup(i);
                        group.AddToGroup(radDiagramConnection);
                    }
                    else
                    {
                        var groupName = items.First(x => x.ParentGroup != null).ParentGroup.Name;
                        diagram.Groups.SingleOrDefault(x => x.Name == groupName).AddToGroup(radDiagramConnection);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only while the layer is hidden, the diagram is made hit-test visible exactly when the
    /// pointer is over a connection or shape. While the layer is visible, the flag is left
    /// unchanged.
    /// </summary>
    private void UIElement_OnPreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (!ViewModel.ShapesLayerVisible)
        {
            var mousePoint = e.MouseDevice.GetPosition(diagram);

            // Check for a hit of any connections or shapes
            var connection = diagram.Connections.FirstOrDefault(x => DiagramUtils.IsPointInsideConnection(x, mousePoint));
            var shape = GetSmallestShapeWherePointIsInsideShape(mousePoint);

            ViewModel.IsDiagramHitTestVisible = connection != null || shape != null;
        }
    }
}

/*
 * Handles interaction on a report diagram and its text editor. When an item is moved, it is
 * grouped with the other diagram items. When the connector tool captures the mouse, the smallest
 * shape under the pointer has its connectors swapped for one temporary connector at that point.
 * Saves are delayed through UpdateTimer. Ctrl shortcuts in the editor go to redo, project save and
 * undo. The connector swap stores the removed connectors and a map from connection Id to connector
 * name in _RemovedShapeConnectors and _ConnectionConnectorMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Controls.TelerikExtensions;
using INPUT.Lib.Extensions;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents;
using TextSelectionChangedEventArgs = Telerik.Windows.Documents.TextSelectionChangedEventArgs;

namespace INPUT.Views.Tabs.Tools;

internal partial class NarrativeReportToolView : IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
{
    /// <summary>
    /// For a shape not in _TextShapes, every other item is collected; for a connection, every
    /// non-connection item is. A text shape leaves the list empty, so the method returns without
    /// grouping. If any collected item already has a parent group, the moved item joins the first
    /// such group by name. Otherwise a new group with a GUID name takes all collected items, then
    /// the moved item.
    /// </summary>
    private void DiagramItemMoved(IDiagramItem diagramItem)
    {
        var otherItems = new List<IDiagramItem>();
        if (diagramItem is IShape shape)
        {
            if (_TextShapes.Contains(shape.Id) == false)
            {
                otherItems = diagram.DiagramItems().Where(x => x != shape).ToList();
            }
        }

        if (diagramItem is IConnection)
        {
            otherItems = diagram.DiagramItems().Where(x => x is not IConnection).ToList();
        }

        if (otherItems.Any() == false)
        {
            return;
        }

        string? groupName = null;
        if (otherItems.Any(x => x.ParentGroup != null))
        {
            groupName = otherItems.First(x => x.ParentGroup != null).ParentGroup.Name;
            diagram.Groups.SingleOrDefault(x => x.Name == groupName).AddToGroup(diagramItem);
            return;
        }

        var group = diagram.Group(Guid.NewGuid().ToString());
        foreach (var otherItem in otherItems)
        {
            group.AddToGroup(otherItem);
        }

        group.AddToGroup(diagramItem);
    }

    /// <summary>
    /// OrderBy is a stable sort and each call re-sorts the whole sequence, so the final order is by
    /// height with ties left in width order. Returns null when no shape contains the point.
    /// </summary>
    private IShape? GetSmallestShapeWherePointIsInsideShape(Point mousePoint)
        => diagram.Shapes
            .Where(x => DiagramUtils.IsPointInsideShape(x, mousePoint))
            .OrderBy(s => s.Width)
            .OrderBy(s => s.Height)
            .OrderBy(s => s.Height)
            .FirstOrDefault();

    private void Diagram_OnGotMouseCapture(object sender, MouseEventArgs e)
    {
        // The start point is recorded on every capture, even when the connector tool is not
        // active.
        _StartPoint = e.MouseDevice.GetPosition(diagram);

        if (diagram.ActiveTool != MouseTool.ConnectorTool)
        {
            return;
        }
        
        var point = e.MouseDevice.GetPosition(diagram);
        var smallestShape = GetSmallestShapeWherePointIsInsideShape(point);

        if (smallestShape is not RadDiagramShape {} shape) return;

        var smallestShapeMousePotision = e.MouseDevice.GetPosition(shape);

        // The offset is a fraction of the shape's size. For example, the mouse at (50, 20) inside
        // a 200×80 shape gives an offset of (0.25, 0.25).
        var offsetX = smallestShapeMousePotision.X / shape.Width;
        var offsetY = smallestShapeMousePotision.Y / shape.Height;

        var tempName = $"tmp{Guid.NewGuid().ToString().Replace('-', '_')}";

        // Both collections are cleared so they only describe the shape handled by this capture.
        _RemovedShapeConnectors.Clear();
        _ConnectionConnectorMap.Clear();

        _RemovedShapeConnectors.AddRange(smallestShape.Connectors);

        foreach (var connector in smallestShape.Connectors)
        {
            // Only connections whose SourceConnectorPosition matches one of this shape's connector
            // names are mapped.
            foreach (var dc in diagram.Connections.Where(dc => dc.SourceConnectorPosition == connector.Name))
            {
                _ConnectionConnectorMap.Add(dc.Id, connector.Name);
            }
        }

        // All existing connectors are removed, so the temporary connector becomes the shape's only
        // attachment point.
        smallestShape.Connectors.Clear();

        var connectorEx = new RadDiagramConnector()
        {
            AllowDrop = false,
            IsEnabled = false,
            Visibility = Visibility.Visible,
            Offset = new Point(offsetX, offsetY),
            IsManipulationEnabled = true,
            Name = tempName
        };

        smallestShape.Connectors.Add(connectorEx);
    }

    private void DelaySave(object? sender, EventArgs e)
    {
        // Each change sets a three-second interval and starts UpdateTimer.
        UpdateTimer.Interval = TimeSpan.FromSeconds(3);
        UpdateTimer.Start();
    }

    /// <summary>
    /// This async void wrapper lets UpdateBytes be attached as a timer or event handler.
    /// </summary>
    private async void UpdateBytes(object? sender, EventArgs e) => await UpdateBytes();

    /// <summary>
    /// Returns true only for Ctrl+Y. It suppresses the editor's default action, marks the routed
    /// event handled and redoes. Any other key resets IsRedoExecuting and returns false.
    /// </summary>
    bool DoRedo(PreviewEditorKeyEventArgs e)
    {
        if (e.Key == Key.Y && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
        {
            e.SuppressDefaultAction = true;
            if (e.OriginalArgs is RoutedEventArgs ra)
            {
                ra.Handled = true;
            }

            UndoRedoManager.Redo();
            return true;
        }

        UndoRedoManager.IsRedoExecuting = false;
        return false;
    }


    private void Editor_OnPreviewEditorKeyDown(object? sender, PreviewEditorKeyEventArgs e)
    {
        // Redo is checked first, so Ctrl+Y never reaches the handling below.
        if (DoRedo(e))
        {
            return;
        }

        switch (e.Key)
        {
            case Key.S:
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    e.SuppressDefaultAction = true;
                    if (e.OriginalArgs is RoutedEventArgs ra)
                    {
                        ra.Handled = true;
                    }

                    // Saving only happens when the main window's DataContext is a
                    // MainWindowViewModel.
                    if(Application.Current.MainWindow.DataContext is MainWindowViewModel vm)
                    {
                        vm.SaveProjectCommand.Execute(null);
                    }
                }
                break;
        }

        // Ctrl+Enter is swallowed with no other action.
        if (e.Key == Key.Enter)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                e.SuppressDefaultAction = true;
                if (e.OriginalArgs is RoutedEventArgs ra)
                {
                    ra.Handled = true;
                }
            }
        }

        if (e.Key == Key.Z && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
        {
            e.SuppressDefaultAction = true;
            if (e.OriginalArgs is RoutedEventArgs ra)
            {
                ra.Handled = true;
            }

            UndoRedoManager.Undo();
        }
    }


}

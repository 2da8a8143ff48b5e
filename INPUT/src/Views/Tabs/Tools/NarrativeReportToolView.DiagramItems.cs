using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Controls.TelerikExtensions;
using INPUT.Messages;
using INPUT.ReportAssets;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Tabs.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Layout;
using Button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Clipboard;
using Path = System.IO.Path;
using UserControl = System.Windows.Controls.UserControl;
using Window = System.Windows.Window;

namespace INPUT.Views.Tabs.Tools;

internal partial class NarrativeReportToolView : IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>,
    IRecipient<NarrativeReportPushUndoMessage>
{
    private void OnFontShapeFamilyForGroupIsValidChanged()
    {
        // this is for when the report node within the tool is changed - the properties must be updated
        if (ViewModel is null)
        {
            return;
        }

        try
        {
            var firstFont = ViewModel.MyRegisteredFonts?.FirstOrDefault();
            if (!ViewModel.FontShapeFamilyForGroupIsValid)
            {
                if (firstFont is not null)
                {
                    // A blank DisplayName marks the placeholder entry. This check keeps the
                    // placeholder from being inserted a second time when the font is still
                    // invalid.
                    if (!string.IsNullOrEmpty(firstFont.DisplayName))  // the empty one has not been added yet
                    {
                        // now add the empty one at the beginning
                        var emptyFont = new FontFamilyInfo(new System.Windows.Media.FontFamily("Arial"), string.Empty);
                        // The Arial family only backs the placeholder. Its empty display name is
                        // what shows in the combo when the group's fonts differ.
                        ViewModel.MyRegisteredFonts.Insert(0, emptyFont);
                    }
                }
                // Index 0 is the placeholder when the list has fonts. With an empty list, nothing
                // selectable exists at index 0.
                fontFamilyComboForShapes.SelectedIndex = 0; // select the empty shape family or the first in the list
            }
            else // valid registered font
            {
                if (firstFont is not null)
                {
                    if (string.IsNullOrEmpty(firstFont.DisplayName)) // the first one is the empty one
                    {
                        // A valid group font means the placeholder must go, so only real
                        // registered fonts stay selectable.
                        ViewModel.MyRegisteredFonts.RemoveAt(0); // remove the empty one that my have been added
                    }
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    private void UndoRedoService_ActionExecuted(object? sender, CommandEventArgs e)
    {
        // Only fresh executions are forwarded. Undo and redo replays are not recorded again as new
        // content changes.
        if (e.ExecuteAction == ExecuteAction.Execute)
        {
            UndoRedoManager.DiagramContentChanged(e);
        }
    }

    private void EditorContentChanged()
    {
        UndoRedoManager.EditorContentChanged();
    }

    private void Editor_DocumentChanged(object sender, EventArgs e)
    {
        // Unhooking first makes this run once, so the caret handler is attached only to the first
        // document loaded and is never attached twice.
        editor.DocumentChanged -= Editor_DocumentChanged;
        editor.Document.CaretPosition.LocationChanged += CaretPosition_LocationChanged;
    }

    private void CaretPosition_LocationChanged(object? sender, EventArgs e)
    {
        // The foreground picker follows the fore colour of the paragraph style at the caret. It
        // does not follow any span-level formatting.
        colorPickerForeground.SelectedColor = editor.Document.CaretPosition.GetCurrentParagraphBox()!.AssociatedParagraph.Style.SpanProperties.ForeColor;
    }

    private void ShapeStackPanel_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is StackPanel { Children.Count: > 0 } stackPanel)
        {
            // A click on the panel is treated as a click on its first child, which is expected to
            // be the tool button.
            OnToolChecked(stackPanel.Children[0], new RoutedEventArgs(e.RoutedEvent));
        }
    }

    private void OnToolChecked(object sender, RoutedEventArgs e)
    {
        if (sender is Button button)
        {
            if (diagram == null)
            {
                return;
            }
            if (ViewModel?.ShapesLayerVisible == false)
            {
                ViewModel.ToggleShapesLayer(true);
            }

            // when line type is checked
            if (button.Name.StartsWith("lineType", StringComparison.Ordinal))
            {
                diagram.ActiveTool = MouseTool.PanTool;
                // Both line and connector use the pan tool. _IsLine alone tells the drawing code
                // which one to create: false for a plain line, true for a connector.
                _IsLine = false;
            }

            // when connector type is checked
            if (button.Name.StartsWith("connectorType", StringComparison.Ordinal))
            {
                diagram.ActiveTool = MouseTool.PanTool;
                _IsLine = true;
            }

            // when the pointer is checked, go back to the pointer tool
            if (button.Name.StartsWith("textPointer", StringComparison.Ordinal))
            {
                diagram.ActiveTool = MouseTool.PointerTool;
            }
        }
    }

    private void Diagram_OnItemsChanged(object? sender, DiagramItemsChangedEventArgs e)
    {
        if (ViewModel != null) // dont do anything if there no view model - eg. on load the de-serialise will cause changes
        {
            ViewModel.DocumentContentChanged = true;
            foreach (var newItem in e.NewItems)
            {
                if (newItem is RadDiagramShape shape)
                {
                    //disable rotation
                    shape.IsRotationEnabled = false;
                    shape.EndEdit += RadDiagramShape_EndEdit;
                    shape.KeyDown += Shape_KeyDown;
                    if (shape.Content is not Image)
                    {
                        continue;
                    }
                    // A shape that arrives with an Id already on the diagram is being restored,
                    // for example by undo. Its padding and asset data are copied from that
                    // existing shape.
                    var existingShape = diagram.Shapes?.FirstOrDefault(a => a.Id == shape.Id);
                    if (existingShape is not RadDiagramShape diagramShape)
                    {
                        continue;
                    }
                    // when undo etc, get context menu from existing shape and dimensions
                    RadContextMenu.SetContextMenu(shape, ViewModel.ImageContextMenu);
                    shape.Padding = diagramShape.Padding;
                    var existingImageVideoAssets =
                        ViewModel.Report?.ImageVideoAssets?.FirstOrDefault(a => a.Id == existingShape.Id);
                    if (existingImageVideoAssets is null)
                    {
                        continue;
                    }
                    // The copy is keyed by the incoming shape's Id, so its asset entry can be
                    // found again and removed when this shape is deleted.
                    var newImageVideoAssets = new ImageVideoAssets
                    {
                        EmbedInPdf = existingImageVideoAssets.EmbedInPdf,
                        InputNode = existingImageVideoAssets.InputNode,
                        VideoFilePath = existingImageVideoAssets.VideoFilePath,
                        Id = shape.Id,
                    };
                    var report = ViewModel.Report;
                    if (report == null)
                    {
                        continue;
                    }
                    report.ImageVideoAssets.Add(newImageVideoAssets);
                }
                else if (newItem is RadDiagramConnection diagramConnection)
                {
                    var connectionShape = GetSmallestShapeWherePointIsInsideShape(diagramConnection.StartPoint);
                    if (connectionShape is not null)
                    {
                        // when the connection is restored to the connector - attach the connection to the same shape connector again
                        // attach to the arrow type connector
                        if (diagramConnection.SourceConnectorPosition == "Arrow")
                        {
                            // An "Arrow" source position does not match a named connector, so the
                            // first connector is used.
                            diagramConnection.Attach(connectionShape.Connectors.First());
                        }
                        else // attach to the position the connection was the same
                        {
                            diagramConnection.Attach(connectionShape.Connectors.FirstOrDefault(x =>
                                x.Name == diagramConnection.SourceConnectorPosition));
                        }
                    }

                    // Connectors saved when a shape was removed are put back on the shape under
                    // the start point. Any connection mapped to them is attached again.
                    if (connectionShape is not null)
                    foreach (var connector in _RemovedShapeConnectors)
                    {
                        var item = connector;
                        connectionShape!.Connectors.Add(item);
                        if (_ConnectionConnectorMap
                            .Where(conn => conn.Value == item.Name)
                            .ToList() is { } connections)
                        {
                            foreach (var conn in connections)
                            {
                                diagram.Connections.SingleOrDefault(x => x.Id == conn.Key)?.Attach(item);
                            }
                        }
                    }

                    // The saved connectors are cleared so the next connection does not add them a
                    // second time.
                    _RemovedShapeConnectors.Clear();
                }
            }
        }

        foreach (var oldItem in e.OldItems)
        {
            if (oldItem is RadDiagramShape shape)
            {
                // Deleting one member of a two-item group would leave a group of one, so the group
                // is dissolved instead.
                if (shape.ParentGroup != null && shape.ParentGroup.Items.Count == 2)
                {
                    diagram.Ungroup(shape.ParentGroup);
                }

                if (_TextShapes.Contains(shape.Id)) // if the item deleted was a text shape
                {
                    _TextShapes.Remove(shape.Id);
                }

                //else if it is an image
                if (shape.Content is not Image)
                {
                    continue;
                }

                var imageVideoAssets = ViewModel?.Report?.ImageVideoAssets?.Where(a => a.Id == shape.Id);
                if (imageVideoAssets is not null)
                {
                    if (imageVideoAssets.Any())
                    {
                        // The matches are copied to a list first because the loop removes entries
                        // from the same collection the query reads.
                        foreach (var item in imageVideoAssets.ToList())
                        {
                            var report = ViewModel?.Report;
                            if (report == null)
                            {
                                continue;
                            }
                            // This removes every asset entry with the deleted shape's Id,
                            // including duplicates left by undo and redo.
                            report.ImageVideoAssets.Remove(item);
                        }
                    }
                }
            }
        }

        // on delete of images via keyboard the Shape_KeyDown event doesnt get fired to re-enable the undo/redo buttons agter the IsUndoExecuting is set to false in the undo buttons
        // possible it has something to do with the context menu needing to be recreated
        // otherwise the keystrokes are no disabled from being executed
        if (UndoRedoManager != null)
        {
            // This runs for every items change, deletions included, so undo and redo input is
            // re-enabled even when no key handler fires.
            UndoRedoManager.IsUndoExecuting = false;
        }

        NarrativeReportToolViewModel? viewModel = ViewModel;
        viewModel?.ProjectChanged();
    }

    private void RadDiagramShape_EndEdit(object? sender, RadRoutedEditEventArgs e)
    {
        if (ViewModel is not null)
        {
            ViewModel.PreventNextScroll(sender, true);
        }
    }

    private void Editor_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // The event is marked handled so the editor's own wheel scrolling does not also run. The
        // editor and the drawing canvas then move by the same delta.
        e.Handled = true;
        editor.ScrollToVerticalOffset(editor.VerticalOffset - e.Delta);
        diagramScrollViewer.ScrollToVerticalOffset(editor.VerticalOffset - e.Delta);
    }
}

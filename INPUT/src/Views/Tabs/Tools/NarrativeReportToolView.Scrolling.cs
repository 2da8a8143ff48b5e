/*
 * Handles UI events for the narrative report tool view. It keeps the editor and the diagram scroll
 * viewer at the same vertical offset, filters the diagram's automatic scrolling, and drives the
 * font size combo and the appended PDF gallery. It also pushes undo points that arrive by message.
 * The sync runs both ways: each ScrollChanged handler copies its offset to the other viewer only
 * when the two differ, so the echoed event finds them equal and stops. Releasing a line or page
 * navigation key in the editor also triggers a sync.
 */
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Controls.FileList;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Tabs.Tools;
using Microsoft.Web.WebView2.Core;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.DragDrop;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using Point = System.Windows.Point;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace INPUT.Views.Tabs.Tools;

internal partial class NarrativeReportToolView : IRecipient<SaveReportMessage>, IRecipient<IsShowingDialogMessage>, IRecipient<NarrativeReportPushUndoMessage>
{
    /// <summary>
    /// Tab or Enter closes the font size dropdown and returns focus to the editor; any other key
    /// leaves the combo open.
    /// </summary>
    private void fontSizeCombo_KeyDown(object sender, KeyEventArgs e)
    {
        var specialKeyHandled = false;
        switch (e.Key)
        {
            case Key.Tab:
            case Key.Enter:
                specialKeyHandled = true;
                break;
        }

        if (specialKeyHandled)
        {
            ((RadRibbonComboBox)sender).IsDropDownOpen = false;
            editor.Focus();
        }
    }
    
    private void fontSizeCombo_GotFocus(object sender, RoutedEventArgs e)
    {
        ((RadRibbonComboBox)sender).IsDropDownOpen = true;
    }
    
    #region ScrollIssueFix
    private void editor_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Copying only when the offsets differ keeps the two ScrollChanged handlers from endlessly
        // re-triggering each other.
        if (diagramScrollViewer.VerticalOffset != editor.VerticalOffset)
        {
            diagramScrollViewer.ScrollToVerticalOffset(editor.VerticalOffset);
        }
    }
    
    private void diagramScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        var verticalOffsetEditor = editor.VerticalOffset;
        var verticalOffsetDiagram = diagramScrollViewer.VerticalOffset;
        if (verticalOffsetEditor != verticalOffsetDiagram)
        {
            editor.ScrollToVerticalOffset(diagramScrollViewer.VerticalOffset);
        }

        // SingleOrDefault throws if more than one thumbnail is marked selected; with none
        // selected, the thumbnail list is not scrolled.
        var selectedThumbnail = thumbnailsListView.ItemContainerGenerator.Items.OfType<PdfThumbnail>()
            .SingleOrDefault(x => x.IsThumbnailSelected);

        if (selectedThumbnail is not null)
            thumbnailsListView.ScrollIntoView(selectedThumbnail);
    }

    private async void ThumbnailsExpander_Expanded(object sender, RoutedEventArgs e)
    {
        // Thumbnails are refreshed only when the expander opens and the view model has
        // ShouldRefreshThumbnails set.
        if (ViewModel is { ShouldRefreshThumbnails: true } viewModel)
        {
            await viewModel.RefreshThumbnailsCommand.ExecuteAsync(null);
        }
    }

    private void SynchronizeScroll()
    {
        if (editor.VerticalOffset != diagramScrollViewer.VerticalOffset)
        {
            diagramScrollViewer.ScrollToVerticalOffset(editor.VerticalOffset);
        }
    }
    
    private void editor_KeyUp(object sender, KeyEventArgs e)
    {
        var sync = false;
        // Only Up, Down, PageUp and PageDown cause a sync; other keys are ignored here.
        switch (e.Key)
        {
            case Key.Up:
            case Key.Down:
            case Key.PageDown:
            case Key.PageUp:
                sync = true;
                break;
        }
        
        if (sync) SynchronizeScroll();
    }
    #endregion

    #region Diagram
    private void drawingDiagram_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
        // Only requests raised by diagram items are filtered. While ShouldSkipNextScroll is set,
        // any item other than the current TargetObject is refused by marking the event handled,
        // and PreventNextScroll is called again with that same target. With a null target, every
        // diagram item request is refused.
        if (e.OriginalSource is RadDiagramItem)
        {
            //  Skip next automatic scroll
            if (ViewModel.ShouldSkipNextScroll)
            {
                // Only the current target may be brought into view.
                if (ViewModel.TargetObject == null || e.TargetObject != ViewModel.TargetObject)
                {
                    e.Handled = true;

                    ViewModel.PreventNextScroll(ViewModel.TargetObject);
                }
            }
        }
    }
    #endregion

    #region PDF Attachments
    private void RadDocking_ToolWindowCreated(object sender, ElementCreatedEventArgs e)
    {
        var tw = e.CreatedElement as ToolWindow;
        // Each created tool window is capped at 1100 device-independent units wide and accepts
        // drops.
        tw.MaxWidth = 1100;
        tw.AllowDrop = true;
    }

    private void DragEnterHandler(object sender, DragEventArgs e)
    {
        var data = e.Data as FileListDraggedData;
        
        var nodes = data?.Nodes;

        // A drag carrying exactly one node that is a narrative report is refused. Anything else
        // gets the Copy effect, including data that is not a file list or has no nodes.
        if (nodes is { Count: 1 } && nodes[0] is NarrativeReportNode)
        {
            e.Effects = DragDropEffects.None;
            return;
        }

        e.Effects = DragDropEffects.Copy;
    }

    private void RadRibbonGallery_Pdf_KeyDown(object sender, KeyEventArgs e)
    {
        // Delete on a selected PDF reference sends a message asking for that item to be removed;
        // other keys, or a selection that is not a PdfNodeReference, do nothing.
        if (e.Key != Key.Delete)
            return;

        if (sender is not RadRibbonGallery gallery) return;
        if (gallery.SelectedItem is not PdfNodeReference pdf) return;
        
        Locator.GetRequiredService<IMessenger>().Send(new RemoveAppendPdfItemMessage(pdf));
    }

    private void RadRibbonGallery_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // This ensures the "Delete" click be propogated internal to the RadRibbonGallery.
        appendPdfGallery.Focus();
    }

    private void Image_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Clicking an image resets the view model's automatic scroll state.
        ViewModel.ResetAutomaticScroll();
    }
    #endregion
    
    #region Undo
    public void Receive(NarrativeReportPushUndoMessage message)
    {
        var undoPoint = message.UndoPoint;

        // A message without an undo point is ignored, so no null is pushed onto the undo stack.
        if (undoPoint is not null)
            UndoRedoManager.PushUndoPoint(undoPoint);
    }
    #endregion
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ReportAssets;
using INPUT.Services;
using INPUT.Views.Tabs.Tools;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Retry;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;
using System.Windows.Forms;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel :
    ObservableRecipient, IRecipient<InputRemovedMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<RemoveAppendPdfItemMessage>
{
    // Image size radiobutton bindings
    public bool ImageSizeIsDefault
    {
        get => _ImageSizeIsDefault;
        set
        {
            if (SetProperty(ref _ImageSizeIsDefault, value))
            {
                // Keeps the two radio flags mutually exclusive. The other flag's backing field is
                // written directly so its setter is not re-entered, and its change is raised by
                // hand.
                _ImageSizeIsSmaller = !ImageSizeIsDefault;
                
                OnPropertyChanged(nameof(ImageSizeIsSmaller));
            }
        }
    }
    public bool ImageSizeIsSmaller
    {
        get => _ImageSizeIsSmaller;
        set
        {
            if (SetProperty(ref _ImageSizeIsSmaller, value))
            {
                // Mirror of the default setter: the backing field is set directly, then the change
                // notice is raised by hand, so the two setters never call each other.
                _ImageSizeIsDefault = !ImageSizeIsSmaller;
                
                OnPropertyChanged(nameof(ImageSizeIsDefault));
            }
        }
    }
    
    /// <summary>
    /// Often we want to allow autoscrolling by default.
    /// However, there are special times where we do not.
    /// For example: when manually setting the caret position.
    /// </summary>
    /// <param name="currentObject"></param>
    /// <param name="shouldSkip"></param>
    public void PreventNextScroll(object currentObject, bool shouldSkip = true)
    {
        // A null object is ignored, so neither TargetObject nor the skip flag changes.
        if (currentObject == null) return;
        
        TargetObject = currentObject;
        ShouldSkipNextScroll = shouldSkip;
    }
    
    /// <summary>
    /// Toggles the shapes layer and sets the diagram max size based on the document page size
    /// Shapes layer must be toggled by the sidebar button,
    ///  otherwise the shapes layer will not be visible / interactable on the document
    /// </summary>
    /// <param name="visible"></param>
    public void ToggleShapesLayer(bool visible)
    {
        // DiagramDimensions holds the height in Item1 and the width in Item2.
        if (DocumentManager != null)
        {
            var diagramDimensions = DocumentManager.DiagramDimensions;
        
            DiagramHeight = diagramDimensions.Item1;
            DiagramWidth = diagramDimensions.Item2;

            var newForegroundAfterShapesLayerToggle = DocumentManager.ToggleShapesLayer(visible);
            // The foreground is only replaced when the toggle returns a colour.
            if (newForegroundAfterShapesLayerToggle != null) Foreground = newForegroundAfterShapesLayerToggle;
        }
        
        // Visibility and hit testing are set even when there is no document manager.
        ShapesLayerVisible = visible;
        IsDiagramHitTestVisible = visible;

        if (!visible) PreventNextScroll(null);
    }
    
    [RelayCommand]
    public void ChangeShapeFontForeColor(Color color)
    {
        DocumentManager?.UpdateSelectedShapesFontForeColor(color);
        OnPropertyChanged(nameof(DiagramWidth));
    }

    [RelayCommand]
    public void ToggleShapeItalic()
    {
        if (DocumentManager == null) return;

        DocumentManager.ToggleShapesItalic(SelectedShape);
    }

    [RelayCommand]
    public void ToggleShapeBold()
    {
        if (DocumentManager == null) return;
        DocumentManager.ToggleShapesBold(SelectedShape);
    }

    [RelayCommand]
    public void ToggleMoreShapes()
    {
        MoreShapesChecked = !MoreShapesChecked;
    }

    // Export Diagram and Shape Anchor Information
    private string ExportDiagramPages(double dpi = 96)
    {
        // An empty string means nothing was exported because there is no document manager.
        if(DocumentManager == null) return string.Empty;
        
        var diagramDimensions = DocumentManager.DiagramDimensions;
        DiagramHeight = diagramDimensions.Item1;
        DiagramWidth = diagramDimensions.Item2;
        
        var pageCount = DocumentManager.PageCount;
        
        var defaultPageHeight = DocumentManager.SectionDefaultPageSizeHeight;

        var tempFileDirectory = _TempFileManager.GetTempDirectory();

        // Exports every page index from 0 to pageCount - 1, all with the same default page height.
        // With zero pages the directory is still returned, with nothing written to it.
        for (var i = 0; i < pageCount; i++)
        {
            DocumentManager.ExportDiagramPage(tempFileDirectory, i, defaultPageHeight, dpi);
        }

        return tempFileDirectory;
    }

    /// <summary>
    /// This disables the next automatic scroll operation that occurs when a major change is made
    /// to the document, which moves the viewport to the new location of the cursor at the end of the doc.
    /// This is needed because when we remove / add a new node to the collection of Report Nodes,
    /// we don't want the viewport to move
    /// - It wouldn't be a great user experience, as the cursor would move in an operation that is unrelated to text entry 
    /// </summary>
    public void ResetAutomaticScroll()
    {
        _IsAutomaticScroll = false;
    }

    private double GetVerticalStartForPage(int pageNumber)
    {
        // Pages are zero-based, so page 0 starts at 0. With a page height of 1056, page 2 starts
        // at 2112.
        return DocumentManager == null ? 0 : DocumentManager.SectionDefaultPageSizeHeight * pageNumber;
    }

    /// <summary>
    /// We complete this operation twice
    /// 1st to construct an PDF that includes an embedded PDF, to obtain the number of pages in the doc.
    ///   Remove one page from the number of pages, because the embedded PDF will display on its own page
    ///   The updated PDF page location also be used for screenshotting the locations of shapes
    /// Completed for when we draw the shapes onto the PDF,
    ///   so that when we bookmark them we can be sure that we are bookmarking the correct location
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    [RelayCommand]
    private Task GeneratePdf(object info) => GeneratePdfCommand_ExecuteAsync(info);

    [RelayCommand(CanExecute = nameof(CanClearExternalPdfList))]
    private void ClearExternalPdfList()
    {
        // Placeholder entries are kept and only real PDFs are removed.
        Report?.AppendedPdfs.RemoveWhere(x => !x.IsPlaceholder);
        // CanExecute is re-evaluated on the dispatcher because the list has just changed.
        ClearExternalPdfListCommand.DispatchCanExecuteChanged(_Dispatcher);
    }

    private bool CanClearExternalPdfList()
    {
        return Report == null || Report.AppendedPdfs.Any(x => !x.IsPlaceholder);
    }
    
    /// <summary>
    /// We need to update the new document manager's reference to the Report document,
    /// because handles on stale controls will cause the app to crash
    /// </summary>
    public void ProjectChanged()
    {
        // Paragraph ids are updated before Report is raised, so bindings read the updated
        // document.
        DocumentManager?.UpdateParagraphIds();
        
        OnPropertyChanged(nameof(Report));
        
        // Show the shapes layer as collapsed
        ToggleShapesLayer(false);
        
        // Attach image context menu to images in the document
        // For example - images that were attached to a Narrative Report, that was saved and later reopened
        _ImageContextMenuService.AttachContextMenuToImages(DocumentManager?.DiagramShapes);
    }

    
    /// <summary>
    /// Writing a PDF file is slightly different from the narrative report app -
    ///  because we need to overlay the linked item shape information - which is retrieved when generating the PDF
    /// </summary>
    /// <param name="tempFileDirectory"></param>
    /// <param name="filePath"></param>
    /// <param name="pageBackgroundColor"></param>
    /// <param name="embedData"></param>
    /// <param name="progress"></param>
    /// <param name="includeSignature"></param>
    /// <param name="token"></param>
    private async Task WritePdfFileAsync(
        string tempFileDirectory, 
        string filePath, 
        Color pageBackgroundColor, 
        bool embedData,
        IProgress<int> progress, 
        bool includeSignature,
        CancellationToken token)
    {
        try
        {
            // Add a basic retry method, with the implementation of telerik in mind
            var pollyPolicy = RetryPolicy
                .Handle<COMException>()
                .Or<InvalidOperationException>()
                .Or<Win32Exception>()
                .Or<ExternalException>()
                .Or<Win32Exception>()
                .Or<IOException>()
                .WaitAndRetryAsync(3,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                    (exception, timeSpan) =>
                    {
                        // Runs before each wait. For these delays timeSpan.Seconds logs 2, 4 and
                        // 8.
                        Logger.LogWarning($"Failed to write PDF file via Telerik Backend: {exception.Message} - retrying in {timeSpan.Seconds} seconds");
                    });

            // Failure will cascade to the next pass
            await pollyPolicy.ExecuteAsync(async () =>
            {
                // Checked again inside the delegate because each retry runs after a delay and
                // reads DocumentManager afresh.
                if (DocumentManager == null) return;
                
                await RefreshMediaAndGeneratePdfAsync(filePath, tempFileDirectory, embedData, includeSignature, pageBackgroundColor, progress, token);
            });
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Failed to write the PDF file");
        }
    }
    
    private float PixelsToPoints(float pixels) 
    {
        // The factor is 96/72, about 1.333, so 72 in gives 96 out.
        const float pixelsTerm = (float)1 / 72 * 96;
         
        return pixels * pixelsTerm;
    }

    /// <summary>
    /// The Telerik document page size scales with the zoom setting
    /// </summary>
    private void UpdateLinkedPdfLocations()
    {
        // Coordinates are refreshed for every linked item. Without a document manager the loop
        // does nothing.
        foreach (var shape in LinkedItems)
        {
            DocumentManager?.UpdateLinkedItemCoordinates(shape);
        }
    }

    private double DropImage(NarrativeReportToolViewModelDropImage image, Point dropPoint)
    {
        if(DocumentManager == null) return 0;
        
        var shapesLayerVisible = ShapesLayerVisible;
        
        // when shapes layer was not rendered, and you change the size of the first shape
        var fontSize = shapesLayerVisible ? ShapeFontSize : GetFontSizeFromPoint(DocumentManager.CurrentFontSize);

        var shapeSettings = new DroppedImageShapeSettings(SelectedShape, shapesLayerVisible, Foreground, FontFamily, DefaultShapeFontFamily, fontSize, dropPoint);

        var droppedInsertNewImageToDocumentLocation = DocumentManager.AttachImageToDocument(image, _ImageContextMenuService.ImageContextMenu, shapeSettings);
        
        // The undo point is pushed before the asset id is synced, using the inserted shape from
        // Item2.
        Messenger.Send(new NarrativeReportPushUndoMessage(new MultipleUndoPointEx(droppedInsertNewImageToDocumentLocation.Item2, UndoItemType.ImageAdd)));

        // Check if there is an internal cached image that exists, and if so - replace it with the image path that makes reference to the surrounding image (e.g. - hidden cached location)
        var newImage = Report?.ImageVideoAssets.SingleOrDefault(x => x.Id == image.Id);
        if (newImage == null) return droppedInsertNewImageToDocumentLocation.Item1;
        
        // The asset and the dropped image both take the new shape's id, so later lookups by id
        // find the shape in the document. If no asset matches, the image keeps its old id.
        // SingleOrDefault throws if two assets share the id.
        newImage.Id = droppedInsertNewImageToDocumentLocation.Item2.Id;
        
        image.Id = droppedInsertNewImageToDocumentLocation.Item2.Id;
        return droppedInsertNewImageToDocumentLocation.Item1;
    }

    private static bool WillImageFitOnCurrentPage(int spaceAvailable, NarrativeReportToolViewModelDropImage image, int extraSpacing = 0)
    {
        // Strictly less than, so an exact fit does not count. For example, height 300 with spacing
        // 10 against 310 available gives false.
        return image.ImageHeight + extraSpacing < spaceAvailable;
    }
}

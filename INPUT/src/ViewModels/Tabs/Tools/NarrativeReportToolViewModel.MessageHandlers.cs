/*
 * Handles the narrative report tool's commands and messages. It appends external PDFs picked in a
 * dialog, rebuilds page thumbnails in the background, and removes images or appended PDFs when
 * other parts of the app send removal messages. Dropped images are placed one after another at the
 * end of the edited document, moving to a new page when the space left is too small. A signature
 * is appended below the lowest text or shape on the last page. Document edits go through
 * DocumentManager, and the image placement runs inside InvokeOnEditorThread.
 */
using System.IO;
using System.Windows;
using Windows.Data.Pdf;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Pdf;
using INPUT.ReportAssets;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using Telerik.Windows.Documents.Layout;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel : ObservableRecipient,
                                                    IRecipient<InputRemovedMessage>,
                                                    IRecipient<NewProjectMessage>,
                                                    IRecipient<RemoveAppendPdfItemMessage>
{
    #region Command Handlers

    public async Task AppendPdf()
    {
        AppendPdfSelectorViewModel dialog = await AppendPdfSelectorViewModel.CreateAsync(_ServiceProvider).ConfigureAwait(false);
        // Nothing changes unless the dialog returns true; a cancelled dialog leaves the appended
        // list as it was.
        if (await _DialogService.ShowDialog(dialog).ConfigureAwait(false))
        {
            NarrativeReportNode? report = Report;
            IList<ExternalPdf> reportAppendedPdfs = report?.AppendedPdfs ?? new List<ExternalPdf>();
            // The set is built once, before adding, so it holds only the Ids that were appended
            // before the dialog opened.
            HashSet<Guid> current = [..reportAppendedPdfs.Select(x => x.Id)];
            // Only selections whose Id is not already appended are added, so choosing a PDF twice
            // does not duplicate it. When there is no report, the target is a throwaway list, so
            // nothing is kept.
            reportAppendedPdfs.AddRange(dialog.Selection.Select(x => new ExternalPdf(x))
                                              .Where(x => !current.Contains(x.Id)));

            // Tells the clear command, through _Dispatcher, to check again whether it can run,
            // since the appended list may have just gained items.
            ClearExternalPdfListCommand.DispatchCanExecuteChanged(_Dispatcher);
        }
    }

    /// <summary>
    /// Returns without waiting for the thumbnails: the work runs as a task that is discarded and
    /// not awaited. _PdfDocument must be set before this is called.
    /// </summary>
    public async Task RefreshThumbnails()
    {
        // Copied to a local so the background task renders the document that was loaded when the
        // refresh started.
        PdfDocument document = _PdfDocument!;
        _ = Task.Run(async () =>
        {
            // All thumbnails are gathered first and then swapped into the collection in one
            // ReplaceAll call.
            PdfThumbnails.ReplaceAll(await GetThumbnails(document).ToListAsync().ConfigureAwait(true));

            // Cleared only after the new thumbnails are in place, so the flag stays set if
            // rendering throws.
            ShouldRefreshThumbnails = false;
        });
    }

    #endregion

    #region Event Handlers

    #region IRecipient<T> Implementations

    void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage obj)
    {
        // The message is ignored when no document is loaded in the viewer or when the removed
        // value is not a BaseInputNode.
        if (PdfViewer?.Document is null) return;

        if (obj.Value is not BaseInputNode baseInputNode)
            return;

        if (ImageData is not null)
        {
            // Walks from the end and stops at the first match, so at most one entry per Id is
            // removed: the one with the highest index.
            for (int i = ImageData.ImageVideos.Count - 1; i >= 0; i--)
            {
                ImageVideoAssets item = ImageData.ImageVideos[i];
                if (item.InputNode is BaseInputNode inputNode && inputNode.Id == baseInputNode.Id)
                {
                    ImageData.ImageVideos.RemoveAt(i);
                    break;
                }
            }
        }

        for (int itemIndex = PdfImageVideoList.Count - 1; itemIndex >= 0; itemIndex--)
        {
            ImageVideoThumbnailViewModel item = PdfImageVideoList[itemIndex];
            if (item.Id == baseInputNode.Id)
            {
                PdfImageVideoList.RemoveAt(itemIndex);
                break;
            }
        }
    }

    #endregion

    #region IRecipient<T> Implementations

    /// <summary>
    /// Only marks the thumbnails as stale; RefreshThumbnails rebuilds them and clears the flag.
    /// </summary>
    void IRecipient<NewProjectMessage>.Receive(NewProjectMessage message) => ShouldRefreshThumbnails = true;

    #endregion

    #region IRecipient<T> Implementations

    void IRecipient<RemoveAppendPdfItemMessage>.Receive(RemoveAppendPdfItemMessage message)
    {
        // Matches by Id, so the reference in the message need not be the same instance; if nothing
        // matches, the list is left unchanged.
        ExternalPdf? first = AppendedPdfs.FirstOrDefault(x => x.Id == message.PdfNodeReference.Id);
        if(first is not null)
            AppendedPdfs.Remove(first);
    }

    #endregion
    #endregion

    #region Private Methods

    private async Task DropImages(DragEventArgs e)
    {
        // Marking the event handled here stops the drop when no report or document is open.
        if (Report is null || _PdfDocument is null)
        {
            e.Handled = true;
            return;
        }

        if (DocumentManager is null || PdfViewer is null)
        {
            e.Handled = true;
            return;
        }

        // Find the drop position relative to the PdfViewer control
        Point dropPosition = e.GetPosition(PdfViewer);

        double? distance = GetDistanceToEndOfPage(dropPosition);
        // Unlike the guards above, this return leaves e.Handled unchanged.
        if (distance is null)
            return;

        // Truncates toward zero, so a fractional distance such as 12.9 becomes 12. Each image's fit
        // check measures the space again at the end of the document.
        int distanceToEndOfPage = (int)distance.Value;

        // OrderBy on IndexOf keeps the list's own order. TaggedFile nodes are left out, so they do
        // not block their images below.
        IList<FileInputNode> linkedItems = LinkedInputFiles
                                          .OrderBy(x => LinkedInputFiles.IndexOf(x))
                                          .Where(x => x.Node is not TaggedFile)
                                          .Select(x => x.Node)
                                          .ToList();

        // Only thumbnails that are not linked input files are dropped. ThumbnailImage must be
        // non-null for each of them.
        List<NarrativeReportToolViewModelDropImage> imagesToDrop = PdfImageVideoList.Where(x => !linkedItems.Contains<IInputNode>(x))
                                                                                    .Select(x => new NarrativeReportToolViewModelDropImage
                                                                                                 {
                                                                                                     Id = x.Id,
                                                                                                     MaxWidth = x.ThumbnailImage!.MaxWidth,
                                                                                                     FilePath = x.ThumbnailImage!.FilePath,
                                                                                                     ImageHeight = x.ImageHeight,
                                                                                                     PixelHeight = x.PixelHeight,
                                                                                                     PixelWidth = x.PixelWidth
                                                                                                 })
                                                                                    .ToList();

        // All caret moves and insertions run together on the editor thread, so each image's
        // position depends on the ones placed before it.
        DocumentManager.InvokeOnEditorThread(() =>
        {
            foreach (NarrativeReportToolViewModelDropImage image in imagesToDrop)
            {
                DocumentManager.MoveToEnd();
                // The space left is measured again at the end, below the images already placed.
                if (DocumentManager.CaretLocation is { } endLocation)
                    distanceToEndOfPage = DocumentManager.GetDistanceToEndOfPage(endLocation.ToPoint());
                bool result = WillImageFitOnCurrentPage(distanceToEndOfPage, image, 0);
                if (!result)
                {
                    // An image that does not fit in the space left starts on the next page
                    // instead.
                    DocumentManager.MoveToFirstPositionOnNextPage();
                }

                if (DocumentManager.CaretLocation is not { } documentPoint)
                    continue;

                // The target is the image's bottom plus 48; for example, a caret at Y=100 and an
                // image 200 high give 348.
                double nextParagraphY = documentPoint.Y + image.ImageHeight + 48;
                Point nextParagraphPosition = dropPosition;
                nextParagraphPosition.Y = nextParagraphY;

                DocumentManager.MoveToNextParagraphAfterPoint(nextParagraphPosition.ToPointF());
                // The caret is moved back to documentPoint after the paragraph move, so the image
                // is dropped at the position found above.
                DocumentManager.SetEditorCaretPosition(documentPoint);
                DropImage(image, documentPoint.ToPoint());
            }
        });
    }

    /// <summary>
    /// Measures where the signature should go on the last page, then hands the signature file and
    /// that position to the PDF service.
    /// </summary>
    private async Task AppendSignatureAsync(string filePath)
    {
        float? lastYPosition = DocumentManager?.Document?.GetLastYPosition();
        float? maxShapePosition = 0f;
        // The start of the last page, at index PageCount - 1, is subtracted later to make the
        // position relative to that page; without a DocumentManager it is 0.
        double verticalStart = DocumentManager is null ? 0d : GetVerticalStartForPage(DocumentManager.PageCount - 1);

        // Shapes are measured on the editor thread only when there are any; otherwise the shape
        // position stays 0.
        if (DocumentManager?.DiagramShapes?.Count > 0)
            DocumentManager.InvokeOnEditorThread(() => maxShapePosition = GetMaxShapePosition());

        // The lower of the text and shapes wins. For example, text ending at 1650 and shapes at
        // 1700 give 1700, which becomes 116 after subtracting a page start of 1584.
        float? maxImageYPosition = Math.Max(lastYPosition.GetValueOrDefault(), maxShapePosition.GetValueOrDefault());
        maxImageYPosition -= (float)verticalStart;

        iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(filePath);
        // The size is taken from the signature PDF's last page.
        iTextSharp.text.Rectangle pdfPageSize = reader.GetPageSize(reader.NumberOfPages);
        float maxHeight = 0f;
        maxHeight = GetMaxHeight(pdfPageSize, maxImageYPosition);

        PdfExportResult export = new PdfExportResult(maxImageYPosition.GetValueOrDefault(),
                                                     (float)pdfPageSize.Width,
                                                     maxHeight,
                                                     0d);

        await _PdfService.AppendSignature(new FileInfo(filePath), export).ConfigureAwait(false);
    }

    #endregion
}

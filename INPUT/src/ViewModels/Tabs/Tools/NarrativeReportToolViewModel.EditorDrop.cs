/*
 * Handles several editor actions for the narrative report. It asks before discarding unsaved
 * content and removes an appended PDF after confirmation when a removal message targets the
 * current report. It also deletes the selected thumbnail's page and handles nodes dropped onto the
 * editor. A drop inserts linked items for file nodes whose metadata loaded successfully, then
 * collects images from the other nodes and stacks them downward from the drop point. When the
 * stack would run past the end of the page, it is shifted up so that it ends at the page boundary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Common;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Models;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Nodes;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Common.Model;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Windows.Documents.Flow.FormatProviders.Docx;
using Telerik.Windows.Documents.Flow.FormatProviders.Rtf;
using Telerik.Windows.Documents.Flow.FormatProviders.Txt;
using Telerik.Windows.Documents.Flow.Model;
using Telerik.Windows.Documents.Flow.Model.Editing;
using Telerik.Windows.Documents.Media;
using Telerik.Windows.Documents.Model;
using Document = Telerik.Windows.Documents.Flow.Model.RadFlowDocument;
using Vertical = Telerik.Windows.Documents.Flow.Model.Vertical;

namespace INPUT.ViewModels.Tabs.Tools;

public partial class NarrativeReportToolViewModel : ObservableRecipient, IRecipient<InputRemovedMessage>,
    IRecipient<NewProjectMessage>, IRecipient<RemoveAppendPdfItemMessage>
{
    /// <summary>
    /// Returns true when the caller may go on. The user is asked only if there are unsaved changes,
    /// and a cancelled or negative answer returns false with the changed flag left set.
    /// </summary>
    private async Task<bool> MakeBlank()
    {
        if (DocumentContentChanged)
        {
            if ((await _DialogService.ShowMessageAsync(
                _StringLocalizer.GetString(LocalizationKey.NarrativeReportTool_NewDocument_UnsavedChanges_Title),
                _StringLocalizer.GetString(LocalizationKey.NarrativeReportTool_NewDocument_UnsavedChanges_Message),
                MessageDialogStyle.AffirmativeAndNegative)) is MessageDialogResult.Canceled or MessageDialogResult.Negative)
            {
                return false;
            }

            // Clearing the flag after the user agrees means a later call in the same state
            // proceeds without asking again.
            DocumentContentChanged = false;
        }

        return true;
    }
    
    public async void Receive(RemoveAppendPdfItemMessage message)
    {
        if (Report?.Id != message.PdfNodeReference.ReportId) return;

        var appendedPdfs = Report?.AppendedPdfs;
        // SingleOrDefault expects at most one appended PDF with this Id and throws if there are
        // duplicates.
        var pdf = appendedPdfs?.SingleOrDefault(x => x.Id == message.PdfNodeReference.Id);
        if (pdf is null) return;

        // Only an affirmative answer removes the PDF; a cancelled or negative answer leaves the
        // list unchanged.
        if (await _DialogService.ShowMessageAsync(
                _StringLocalizer.GetString(LocalizationKey.NarrativeReport_AppendPdf_RemoveItem_Text),
                _StringLocalizer.GetString(LocalizationKey.NarrativeReport_AppendPdf_Remove_AreYouSure_Text, pdf.Name),
                MessageDialogStyle.AffirmativeAndNegative)
            .ConfigureAwait(false) == MessageDialogResult.Affirmative)
        {
            appendedPdfs?.Remove(pdf);
        }
    }

    [RelayCommand]
    private async Task DeletePageAsync()
    {
        // Single throws unless exactly one thumbnail is selected.
        var pageNumber = PdfThumbnails.Single(x => x.IsThumbnailSelected).PageNumber;
        DocumentManager?.DeletePage(pageNumber);
        // The thumbnails are refreshed after the deletion so that they match the new page count.
        await RefreshThumbnails().ConfigureAwait(false);
    }

    /// <summary>
    /// Non-file nodes and file nodes whose metadata failed to load count as invalid; those are the
    /// nodes later searched for images.
    /// </summary>
    private static bool IsValidFileType(IInputNode node) => node is FileInputNode { MetadataLoadStatus: MetadataLoadStatus.Success };

    [RelayCommand]
    private async Task OnEditorDrop(DragEventArgs e)
    {
        try
        {
            // Drops that arrive within MinimumDropIntervalSeconds of the last accepted drop are
            // ignored, and the timestamp is not updated for them.
            if (DateTime.Now - _LastDropTime < TimeSpan.FromSeconds(MinimumDropIntervalSeconds))
            {
                return;
            }

            PreventNextScroll(null, true);

            _LastDropTime = DateTime.Now;
            IsDropping = true;
            object? obj = e.Source;
            // Only drops onto the rich text box or the diagram are handled.
            if (obj is not (RadRichTextBox or RadDiagram))
            {
                return;
            }

            if (DocumentManager?.DiagramElement is null)
            {
                return;
            }

            DocumentManager.ClearEditorSelection();

            var nodes = e.Data.GetFileNodes();

            // only drop file nodes, and 
            // do nothing if the list of file nodes is empty
            if (!nodes.Any()) return;

            // The position is relative to the diagram element. A negative Y is clamped to 0 so
            // that the page lookup starts at the first page.
            Point dropPosition = e.GetPosition(DocumentManager.DiagramElement);
            if (dropPosition.Y < 0)
            {
                dropPosition.Y = 0;
            }

            // The page is computed once and reused for every linked item and for the overflow
            // shift in the one-or-two-image path.
            int dropPage = DocumentManager.FindPageForPoint(dropPosition);
            
            List<FileInputNode> linkedItems = [.. nodes.OfType<FileInputNode>().Where(x => x.MetadataLoadStatus == MetadataLoadStatus.Success)];
            foreach (FileInputNode fileInputNode in linkedItems)
            {
                // The caret is reset to the same drop point before each insert. Only inserts that
                // return a linked item are tracked.
                PointF caretPosition = new((float)dropPosition.X, (float)dropPosition.Y);
                DocumentManager.SetEditorCaretPosition(caretPosition);

                LinkedItem? linkedItem = DocumentManager.InsertLinkedItem(fileInputNode, dropPage);
                if (linkedItem is not null)
                {
                    LinkedItems.Add(linkedItem);
                }
            }

            List<NarrativeReportToolViewModelDropImage> imagesToDrop = await GetImagesFromDroppedNodesAsync(nodes.Where(node => !IsValidFileType(node)).ToList());
            if (imagesToDrop.Count == 0)
            {
                return;
            }

            double distanceToEndOfPage = DocumentManager.GetDistanceToEndOfPage(dropPosition);

            // For example, images of height 100, 150 and 50 with an ImageSpacing of 10 give 300 +
            // 2 × 10 = 320.
            double combinedHeight = imagesToDrop.Sum(x => x.ImageHeight) + (ImageSpacing * (imagesToDrop.Count - 1));

            // With more than two images, every image is placed on the editor thread. The path
            // below places only the first image and, if there is one, the last.
            if (imagesToDrop.Count > 2)
            {
                DocumentManager.InvokeOnEditorThread(() =>
                {
                    Interfaces.IRadDocumentManager documentManager = DocumentManager;
                    Point previousPosition = dropPosition;

                    double imageXPosition = dropPosition.X;
                    double imageYPosition = dropPosition.Y;

                    NarrativeReportToolViewModelDropImage primaryImage = imagesToDrop.First();

                    // increment the page
                    if (combinedHeight > distanceToEndOfPage)
                    {
                        // Moves the top of the stack so that its bottom lands at the end of the
                        // drop page plus the top margin. For example, a page height of 1000, page
                        // 0, a margin of 50 and a combined height of 320 give 1000 + 50 − 320 =
                        // 730.
                        imageYPosition = ((int)documentManager.SectionDefaultPageSizeHeight * (documentManager.FindPageForPoint(dropPosition) + 1)) + (int)documentManager.DiagramTopMargin - combinedHeight;
                    }

                    // drop the primary image off first
                    double primaryImageHeight = DropImage(primaryImage, new Point(imageXPosition, imageYPosition));
                    previousPosition.X = imageXPosition;
                    // Since this branch has more than two images, the next image always starts
                    // below the first image plus the spacing.
                    previousPosition.Y = imagesToDrop.Count > 1 ? (imageYPosition + primaryImageHeight + ImageSpacing) : imageYPosition;

                    // drop all alternate images off
                    foreach (NarrativeReportToolViewModelDropImage image in imagesToDrop.Skip(1)) 
                    {
                        // Each following image is placed below the previous one, using the height
                        // returned by DropImage plus the spacing.
                        previousPosition.Y += DropImage(image, previousPosition);
                        previousPosition.Y += ImageSpacing;
                    }
                });
                // Returning here skips the one-or-two-image path below.
                return;
            }

            // increment the page
            if (combinedHeight > distanceToEndOfPage)
            {
                // Same shift as the multi-image path, using the drop page computed earlier.
                dropPosition.Y = ((int)DocumentManager.SectionDefaultPageSizeHeight * (dropPage + 1)) + (int)DocumentManager.DiagramTopMargin - combinedHeight;
            }

            // drop the primary image off first
            double firstImageHeight = DropImage(imagesToDrop.First(), dropPosition);
            if (imagesToDrop.Count > 1)
            {
                // The second image goes directly below the first, separated by ImageSpacing.
                dropPosition.Y += firstImageHeight + ImageSpacing;
                DropImage(imagesToDrop.Last(), dropPosition);
            }
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown.
            Logger.LogError(ex, "Unable to drop the selection.");
        }
        finally
        {
            // Runs on early returns and after failures as well.
            IsDropping = false;
        }
    }
}

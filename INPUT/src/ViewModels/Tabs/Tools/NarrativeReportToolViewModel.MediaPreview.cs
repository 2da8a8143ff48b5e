/*
 * Refreshes the report's preview thumbnails and saved template, and turns the report document into
 * a PDF that is stamped with images and embedded links. RefreshMediaPreview uses the
 * GeneratingThumbnails flag as a guard against overlapping runs and does its work inside a
 * temporary directory. RefreshMediaAndGeneratePdfAsync first writes an unstamped PDF to a randomly
 * named temp file. It then hands that file, the linked items and the page size to the PDF service
 * on a background task, which produces the file at filePath. PdfGenerationInfo carries a target
 * path plus option flags.
 */
using System.IO;
using System.Windows.Media;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Execution;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.NarrativeReport;

using Microsoft.Extensions.Logging;

using Telerik.Windows.Documents.FormatProviders.Pdf;

namespace INPUT.ViewModels.Tabs.Tools;
#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

public partial class NarrativeReportToolViewModel : ObservableRecipient,
                                                    IRecipient<RemoveAppendPdfItemMessage>,
                                                    IRecipient<NewProjectMessage>,
                                                    IRecipient<InputRemovedMessage>
{
    private async Task RefreshMediaPreview()
    {
        // A call made while a refresh is running returns at once, so that request is dropped
        // rather than queued.
        if (GeneratingThumbnails)
        {
            return;
        }

        GeneratingThumbnails = true;

        try
        {
            await _TempFileManager.DoInTempDirectory(
                                      async _ =>
                                      {
                                          if (ShouldRefreshThumbnails)
                                          {
                                              await RefreshThumbnails().ConfigureAwait(false);
                                          }

                                          if (Report is not null)
                                          {
                                              // The template is saved after the thumbnail refresh,
                                              // so it receives the first current thumbnail;
                                              // FirstOrDefault gives null when there are no
                                              // thumbnails.
                                              await TemplateManager.SaveTemplate(report: Report, thumbnail: PdfThumbnails.FirstOrDefault());
                                          }
                                      },
                                      Logger)
                                  .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Failures are logged and swallowed, so callers never see an exception from this
            // method.
            Logger.LogError(exception: ex, message: "Failed to refresh report preview thumbnails for {Report}", Report?.Name);
        }
        finally
        {
            // The flag is cleared in finally, so a failed refresh does not leave the guard set and
            // block every later refresh.
            GeneratingThumbnails = false;
        }
    }

    private async Task RefreshMediaAndGeneratePdfAsync( string filePath,
                                                        string tempFileDirectory,
                                                        bool embedData,
                                                        bool includeSignature,
                                                        Color pageBackgroundColor,
                                                        IProgress<int> progress,
                                                        CancellationToken token )
    {
        // With no document loaded, nothing is exported and nothing is written to filePath.
        if (DocumentManager?.Document is null)
        {
            return;
        }

        string tempFilePath = new DirectoryInfo(_TempFileManager.GetTempDirectory()).NewRandomFile(null).FullName;
        // Deleting any file at the generated path means OpenWrite, which does not truncate, writes
        // into an empty file.
        File.Delete(tempFilePath);

        PdfFormatProvider provider = new();

        try
        {
            using FileStream stream = File.OpenWrite(tempFilePath);
            // The page body background is left out of the export, and pageBackgroundColor is
            // passed to the stamping step instead.
            provider.ExportSettings.DrawPageBodyBackground = false;
            provider.Export(DocumentManager.Document, stream);
        }
        catch (Exception ex)
        {
            Logger.LogError(message: "Failed to export the report document to PDF: {Message}", ex.Message);
            // After logging, the exception is rethrown, so the PDF is never stamped when
            // the export fails.
            throw;
        }

        var (imageShapes, imageBoundsDictionary) = DocumentManager.GenerateShapesAndBounds();

        // The token goes to Task.Run, so cancellation can stop the work before it starts.
        ExecutionError exceptions = await Task.Run(
                                                  async () => await _PdfService.StampPdfImagesAndEmbeddedLinks(tempFileDirectory, tempFilePath, filePath, LinkedItems, DocumentManager.PageCount, pageBackgroundColor,
                                                                                                   (float)DocumentManager.Document.SectionDefaultPageSize.Width, (float)DocumentManager.Document.SectionDefaultPageSize.Height,
                                                                                                   embedData).ConfigureAwait(continueOnCapturedContext: true),
                                                  cancellationToken: token);

        // A null result means stamping reported no errors; otherwise the errors are shown in a
        // dialog rather than thrown.
        if (exceptions != null)
        {
            await _DialogService.ShowDialog(dialog: new WorkflowErrorsViewModel(error: exceptions,
                                                                                    title: null,
                                                                                    exceptionMessage: null));
        }
    }
}

/// <summary>
/// Every flag defaults to false, so only FilePath has to be given, e.g. new PdfGenerationInfo(path)
/// { EmbedData = true }.
/// </summary>
public record struct PdfGenerationInfo( string FilePath )
{
    public bool EmbedData { get; init; } = false;

    public bool AddToFileList { get; init; } = false;

    public bool AppendPdfs { get; init; } = false;
}

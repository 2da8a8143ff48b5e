/*
 * Builds the narrative report PDF and prepares dropped nodes as report images.
 * GeneratePdfCommand_ExecuteAsync takes the output path from the supplied info or from a save
 * dialog. It exports the diagram pages as PNG files, writes the PDF from them, can append external
 * PDFs, deletes the PNGs, and then records a history event. Progress, success, cancellation and
 * failure are reported through one job item. GetImagesFromDroppedNodesAsync expands file groups,
 * loads node data, renders missing marker images and registers each image on the report.
 * InitializeShapesLayerDelayedAsync waits one second before initializing the shapes layer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GongSolutions.Wpf.DragDrop;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.Lib.Messages;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ReportAssets;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Telerik.Windows.Controls;
using INPUT.Properties;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Diagrams.Core;
using INPUT.ViewModels.Tabs.Tools;
using System.Text.Json;
using INPUT.Views.Dialogs;
using System.Windows.Media;
using Norderio.Investigate.Player;

namespace INPUT.ViewModels.Tabs.Tools;

[Description("NarrativeReport")]
public partial class NarrativeReportToolViewModel : ObservableRecipient,
    IRecipient<InputRemovedMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<RemoveAppendPdfItemMessage>
{
    #region Publics

    public async Task GeneratePdfCommand_ExecuteAsync(object? info)
    {
        var cancellationManager = new CancellationManager();
        // The token comes from the same manager that is handed to the job factory, so cancelling
        // the job can stop the PDF write.
        var cancellationToken = cancellationManager.GetNextToken();

        var progressItem = _GeneratePdfJobFactory(cancellationManager);

        try
        {
            // With no PdfGenerationInfo, for example a null command parameter, the defaults are to
            // embed data, append PDFs and add the output to the file list.
            var pdfGenerationInfo = info is PdfGenerationInfo generationInfo
                ? generationInfo
                : new() { EmbedData = true, AppendPdfs = true, AddToFileList = true };
            _Telemetry.TrackEvent(INPUT.Services.TelemetryEvents.GeneratePdfStart);
            // The flag is set only when data is embedded, but the finally block clears it on every
            // exit, including the early return.
            if (pdfGenerationInfo.EmbedData) PdfGenerationInProgress = true;
            DocumentManager?.ClearDiagramSelection();

            var outputFilePath = pdfGenerationInfo.FilePath;

            var includeSignaturePage = false;
            // The dialog is shown only when no path was supplied and the report has a data node.
            // Closing the dialog without confirming leaves the path empty.
            if (string.IsNullOrEmpty(outputFilePath)
                && Report is { } report
                && report.GetData() is { } inputNode
                && this._PdfOutputDialogFactory(
                        [inputNode],
                        DialogData.Pdf with
                        {
                            Title = _StringLocalizer[LocalizationKey.NarrativeReport_ExportPdf_Header_Text],
                            InitialDirectory = _WorkflowOptions.CurrentValue.BestSaveDirectory(),
                            FileName = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} {1}",
                                    _WorkflowOptions.CurrentValue.DeTokenDefaultOutputFileName(),
                                    _StringLocalizer[LocalizationKey.Export_NarrativeReport_Suffix_Text])
                        }) is var outputDialog
                && await _DialogService.ShowDialog(outputDialog) is true)
            {
                var dialogOutput = outputDialog.OutputPath(inputNode);
                // An empty dialog result keeps the previous path, which is empty here, so the
                // method returns below without writing anything.
                if (dialogOutput is { Length: > 0 })
                    outputFilePath = dialogOutput;

                // The signature page can only be turned on through the dialog, so a
                // caller-supplied path always gets no signature page.
                includeSignaturePage = outputDialog.IncludeSignaturePage;
            }

            // Returning here skips all writing and never moves the job out of its initial state.
            if (string.IsNullOrEmpty(outputFilePath)) return;

            progressItem.State = ProgressState.Processing;
            progressItem.Progress = 0;

            { // Write PDF
                // The exported page images in this directory are the input to the PDF writer, so
                // the export has to happen before the write.
                var filesDirectoryPath = ExportDiagramPages();
                await WritePdfFileAsync(
                    filesDirectoryPath,
                    outputFilePath,
                    PageBackground.Color,
                    pdfGenerationInfo.EmbedData,
                    progressItem,
                    includeSignaturePage,
                    cancellationToken);

                // External PDFs are appended to the finished output file, so this step must follow
                // WritePdfFileAsync.
                if (pdfGenerationInfo.AppendPdfs && Report?.AppendedPdfs is { } appendedPdfs && appendedPdfs.ToArray() is { } externalPdfsToAppend)
                    _PdfService.AppendExternalPdfs(new(outputFilePath), externalPdfsToAppend);

                // Only PNG files are removed; the directory itself is kept.
                foreach (var imageFile in Directory.EnumerateFiles(filesDirectoryPath, "*.png"))
                    File.Delete(imageFile);
            }

            if (pdfGenerationInfo.AddToFileList)
                Messenger.Send(new SendOutputToInputFileGroupMessage(outputFilePath, OutputGroup.NarrativeReport));

            _WorkflowHistory.Record(
                new SimpleHistoryEventMessage
                {
                    Name = _StringLocalizer[LocalizationKey.NarrativeReport_HistoryEventName],
                    Description = _StringLocalizer[LocalizationKey.NarrativeReport_HistoryEventDescription],
                    Outputs = [outputFilePath]
                });

            progressItem.State = ProgressState.Success;
        }
        catch (OperationCanceledException)
        {
            progressItem.State = ProgressState.Cancelled;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Error generating Narrative Report: {Message}");

            progressItem.State = ProgressState.Failure;
        }
        finally
        {
            PdfGenerationInProgress = false;
        }
    }

    #endregion

    #region Privates

    private async Task<List<NarrativeReportToolViewModelDropImage>> GetImagesFromDroppedNodesAsync(List<IInputNode> droppedInputNodes)
    {
        var result = new List<NarrativeReportToolViewModelDropImage>();

        var loader = Locator.GetRequiredService<IFileLoader>();

        // A file group is replaced by its BaseFileInputNode descendants, and other nodes pass
        // through as they are. ToList fixes the sequence before the awaits inside the loop.
        foreach (var inputNode in droppedInputNodes.SelectMany<IInputNode, IInputNode>(n => n is FileGroupInputNode fileGroupInputNode
            ? fileGroupInputNode.GetAllInputNodes().OfType<BaseFileInputNode>()
            : [n]).ToList())
        {
            await loader.LoadNodeData([inputNode.GetData()]);

            // A marker image is generated only when its file is missing, so a marker that already
            // has an image is reused.
            if (inputNode is MarkerInputNode markerInputNode && !File.Exists(markerInputNode.FilePath))
                await markerInputNode.GenerateImageFile(CancellationToken.None, _TempFileManager, _BitmapService, _FileList.GetFileInputNodeFromMarkerInputNode(markerInputNode)).ConfigureAwait(false);

            var item = new NarrativeReportToolViewModelDropImage(inputNode, _BitmapService, ImageSizeIsDefault, _PlayButtonOverlayService, _TempFileManager);
            // Initialize runs through the dispatcher before the item is added to the results.
            await _Dispatcher.InvokeAsync(item.Initialize).ConfigureAwait(false);
            result.Add(item);

            // The asset shares the item's Id, which ties the report entry to the dropped image.
            if (Report is { } report)
                report.ImageVideoAssets.Add(new() { Id = item.Id, InputNode = item.Node });
        }
        return result;
    }

    [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "")]
    public async Task InitializeShapesLayerDelayedAsync()
    {
        // The delay is a fixed 1000 ms. If DocumentManager is still null after the delay, nothing
        // happens.
        await Task.Delay(1000);

        if (DocumentManager is { } mgr)
            mgr.InitializeShapesLayer();
    }

    #endregion
}

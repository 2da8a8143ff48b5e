/*
 * Runs per-input actions for the interrogate tab: switching the video player's program, deleting
 * an input after confirmation, saving the current frame as a PNG, and exporting metadata of chosen
 * nodes to a PDF. The export asks for options through a dialog and expands group and stream nodes
 * into distinct file nodes. It then collects their metadata on a background task and passes the
 * list to a PDF export manager. A progress item records the export's processing, success,
 * cancellation or failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norderio.Ffmpeg;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Pdf.Metadata;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase,
        IDisposable,
        IRecipient<RequestInterrogateMessage>,
        IRecipient<HotKeyClickedMessage>,
        IRecipient<InterrogatedFileRemovedMessage>,
        IRecipient<NodeSettingsUpdated>,
        IRecipient<ReloadMetadataMessage>,
        IRecipient<ApplicationShutDownMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<ExportMetadataMessage>,
        IRecipient<RequestTabChangeMessage>,
        IRecipient<ProjectSettingsChangedMessage>,
        IRecipient<SeekToPositionMessage>,
        IRecipient<InterrogateListContextChanged>,
        IRecipient<ProjectLoadedMessage>,
        IWaveformPlayer
{
    private async Task CycleProgramAndResetDuration(BaseInputNode? inputNode)
    {
        await VideoPlayerViewModel.CycleProgram().ConfigureAwait(false);

        // Resetting _Duration and raising both notifications lets bound views re-read position and
        // duration after the program switch.
        _Duration = null;
        OnPropertyChanged("PositionSeconds");
        OnPropertyChanged("DurationSeconds");
    }

    private async Task DeleteInput(BaseInputNode? inputNode)
    {
        // A null node does nothing and shows no dialog.
        if (inputNode is not null)
        {
            var viewModel = new DeleteViewModel(Messenger, Dispatcher, FileListViewFactory())
            {
                Items = [inputNode]
            };

            // Removal happens only on confirmation, and the node leaves _References before its own
            // RemoveCommand runs.
            if (await DialogService.ShowDialog<DeleteViewModel>(viewModel).ConfigureAwait(false))
            {
                _References.Remove(inputNode);
                inputNode.RemoveCommand.Execute(null);
            }
        }
    }

    private async Task SaveMapImage()
    {
        // Copying both properties into locals keeps the null checks and the later save on the same
        // values across the awaits.
        var currentFile = CurrentFile;
        var currentFrame = CurrentFrame;

        if (currentFile is not null && currentFrame is not null)
        {
            // If no FileInputNode has a matching source path, inputNode stays null and is passed
            // on as null.
            var inputNode = FileList.GetAllInputNodes()
                                    .OfType<FileInputNode>()
                                    .FirstOrDefault(x => x.FileInfo.SourceFilePath == currentFile.SourceFilePath);

            var saveFileName = await DialogService.GetFileSavePath(new DialogData("Png Image|png"));

            // An empty or whitespace path from the save dialog skips saving.
            if (!string.IsNullOrWhiteSpace(saveFileName))
            {
                await BitmapService.SaveImageAsync(currentFile, currentFrame, new FileInfo(saveFileName), inputNode,
                    CancellationToken.None).ConfigureAwait(false);
            }
        }
    }

    private async Task ExportNodesMetadata(IReadOnlyList<IInputNode> nodes)
    {
        // An empty list shows no dialog and creates no job.
        if (nodes.Any())
        {
            // With DefaultOutputFileName null, the suggested name is "Narrative_Report_" followed
            // by the localized suffix.
            var viewModel = _PdfOutputDialogFactory(nodes.Select(x => x.GetData()).ToList(),
                DialogData.Pdf with
                {
                    Title = StringLocalizer.GetString(LocalizationKey.FileList_ExportMetadata_Header_Text),
                    InitialDirectory = _WorkflowOptions.CurrentValue.BestSaveDirectory(),
                    FileName
                        = $"{_WorkflowOptions.CurrentValue.DefaultOutputFileName ?? "Narrative_Report"}_{StringLocalizer.GetString(LocalizationKey.Export_Metadata_Suffix_Text)}"
                });

            if (await DialogService.ShowDialog<PdfFileNodeOutputViewModel>(viewModel).ConfigureAwait(false))
            {
                // Each export gets its own cancellation manager, and the token is taken before the
                // progress job is built around that manager.
                var cancellationManager = new CancellationManager();
                var token = cancellationManager.GetNextToken();
                var progressItem = _ExportMetadataJobFactory(cancellationManager);

                try
                {
                    // The file name comes from the first node's data only, even when several nodes
                    // are exported.
                    var outputPath = Path.Combine(viewModel.Directory, viewModel.OutputPath(nodes[0].GetData()));

                    if (string.IsNullOrWhiteSpace(outputPath))
                    {
                        return;
                    }

                    progressItem.State = ProgressState.Processing;

                    // A group expands to its file nodes, and a stream maps to its owning file
                    // node. Distinct drops repeats, such as when a stream and its file are both
                    // selected, so each file is collected once.
                    var files = nodes
                                .SelectMany(IEnumerable<BaseFileInputNode> (node) => node switch
                                {
                                    FileGroupInputNode groupNode => groupNode.Files(true)
                                                                             .OfType<FileInputNode>(),
                                    BaseFileInputNode singleNode => [singleNode],
                                    StreamInputNode streamNode => [streamNode.FileNode],
                                    _ => []
                                })
                                .Distinct()
                                .ToList();

                    var inputData = new List<PdfExportableMetadata>();
                    progressItem.Progress = 0;
                    // The index starts at 1 and is passed by value to the collector.
                    var currentFileIndex = 1;

                    await Task.Run(() =>
                              CollectExportableMetadataAsync(files, inputData, progressItem, currentFileIndex, token),
                              token)
                          .ConfigureAwait(false);

                    // Collection may finish after cancellation was requested, and this check stops
                    // the PDF from being written in that case.
                    token.ThrowIfCancellationRequested();

                    // ActivatorUtilities builds the manager with dependencies from the service
                    // provider, and the export runs after collection has filled inputData.
                    ActivatorUtilities.CreateInstance<PdfMetadataExportManager>(_ServiceProvider)
                        .ExportData(inputData, outputPath, viewModel.IncludeSignaturePage, progressItem);

                    progressItem.State = ProgressState.Success;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation only marks the job as cancelled and shows no error dialog.
                    progressItem.State = ProgressState.Cancelled;
                }
                catch (Exception e)
                {
                    // Any other failure marks the job failed, shows a localized error with three
                    // suggestions, and logs the exception.
                    progressItem.State = ProgressState.Failure;

                    await DialogService.ShowErrorAsync(
                        StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                        StringLocalizer.GetString(LocalizationKey.CommandHandlers_Exporting_Metadata_Failed),
                        StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion1_Text),
                        StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion2_Text),
                        StringLocalizer.GetString(LocalizationKey.GenericReport_Failure_Suggestion3_Text));

                    Logger.LogError(e, "Exporting metadata failed.");
                }
            }
        }
    }
}

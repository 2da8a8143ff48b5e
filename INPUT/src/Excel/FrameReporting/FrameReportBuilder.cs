/*
 * Turns selected input nodes into one frame analysis Excel workbook per supported video file,
 * after the user picks output paths in a single dialog. ExportAnalysis filters nodes through
 * Supported, checks the export license feature, shows the dialog, then runs Export in parallel
 * inside a temporary directory. Each workbook is built in that directory and then moved to the
 * path the dialog gave for its node. Progress, cancellation and the final Success or Failure state
 * go through one SaveFrameAnalysisJob, and the written paths are recorded in the workflow history.
 */
using System.IO;
using System.Collections.Concurrent;
using ClosedXML.Excel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Messages;
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Workflows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using INPUT.Properties;
using INPUT.Lib.Common.Licensing;

namespace INPUT.Excel.FrameReporting;

/// <summary>
/// Exports a frame analysis Excel workbook for each selected video node.
/// The user is prompted once for the output location; each registered
/// <see cref="IFrameReport"/> writes into the node's workbook, and the workbook
/// is written to the chosen location.
/// </summary>
public class FrameReportBuilder(
    ITempFileManager tempFileManager,
    IDialogService dialogService,
    IFeatureToggle featureToggle,
    IFileLoader fileLoader,
    IIndexService indexService,
    IProbeDataProvider probeDataProvider,
    Func<CancellationManager, SaveFrameAnalysisJob> jobFactory,
    Func<IXLWorkbook> workbookFactory,
    Func<IReadOnlyList<INodeData>, DialogData, FileNodeOutputViewModel> outputDialogFactory,
    IOptionsMonitor<INPUT.Services.Workflows.WorkflowOptions> workflowOptions,
    IReadOnlyList<IFrameReport> reports,
    ILocalizer stringLocalizer,
    ILogger<FrameReportBuilder> logger,
    IWorkflowHistory workflowHistory,
    IMessenger messenger) : IFrameReportBuilder
{
    #region Dependencies

    /// <summary>
    /// Each dependency is captured from the primary constructor parameter, and a null argument
    /// throws ArgumentNullException when the builder is constructed.
    /// </summary>
    private ITempFileManager TempFileManager { get; } = tempFileManager
        ?? throw new ArgumentNullException(nameof(tempFileManager));

    private ILogger<FrameReportBuilder> Logger { get; } = logger
        ?? throw new ArgumentNullException(nameof(logger));

    private IDialogService DialogService { get; } = dialogService
        ?? throw new ArgumentNullException(nameof(dialogService));

    private IFeatureToggle FeatureToggle { get; } = featureToggle
        ?? throw new ArgumentNullException(nameof(featureToggle));

    private IFileLoader FileLoader { get; } = fileLoader
        ?? throw new ArgumentNullException(nameof(fileLoader));

    private IIndexService IndexService { get; } = indexService
        ?? throw new ArgumentNullException(nameof(indexService));

    private IProbeDataProvider ProbeDataProvider { get; } = probeDataProvider
        ?? throw new ArgumentNullException(nameof(probeDataProvider));

    private Func<CancellationManager, SaveFrameAnalysisJob> JobFactory { get; } = jobFactory
        ?? throw new ArgumentNullException(nameof(jobFactory));

    private Func<IXLWorkbook> WorkbookFactory { get; } = workbookFactory
        ?? throw new ArgumentNullException(nameof(workbookFactory));

    private Func<IReadOnlyList<INodeData>, DialogData, FileNodeOutputViewModel> OutputDialogFactory { get; } = outputDialogFactory
        ?? throw new ArgumentNullException(nameof(outputDialogFactory));

    private IOptionsMonitor<INPUT.Services.Workflows.WorkflowOptions> WorkflowOptions { get; } = workflowOptions
        ?? throw new ArgumentNullException(nameof(workflowOptions));

    private IReadOnlyList<IFrameReport> Reports { get; } = reports
        ?? throw new ArgumentNullException(nameof(reports));

    private ILocalizer StringLocalizer { get; } = stringLocalizer
        ?? throw new ArgumentNullException(nameof(stringLocalizer));

    private IWorkflowHistory WorkflowHistory { get; set; } = workflowHistory
        ?? throw new ArgumentNullException(nameof(workflowHistory));

    private IMessenger Messenger { get; } = messenger
        ?? throw new ArgumentNullException(nameof(messenger));

    #endregion

    /// <inheritdoc />
    public bool CanExport(IEnumerable<IInputNodeData> nodes)
    {
        // When the feature toggle reports Export as enabled, this returns false without looking at
        // the nodes.
        if (FeatureToggle.IsFeatureEnabled(LicenseFeature.Export))
        {
            return false;
        }

        // Otherwise export is offered when at least one node survives the Supported filter.
        return Supported(nodes).Any();
    }

    /// <summary>
    /// Flattens <see cref="FileGroupInputNodeData"/> and keeps only file nodes
    /// whose content and metadata allow a frame analysis. Subclips are skipped.
    /// </summary>
    private IEnumerable<IInputNodeData> Supported(IEnumerable<IInputNodeData> nodes)
    {
        // Groups are searched recursively, so a group holding an audio file and a video file
        // yields only the video file. Subclips, audio files, files whose metadata failed to load
        // and unknown node types contribute nothing.
        return nodes.SelectMany<IInputNodeData, IInputNodeData>(x => x switch
        {
            SubclipInputNodeData => [],
            FileInputNodeData { ContentType: ContentType.Audio } => [],
            FileInputNodeData { MetadataLoadStatus: MetadataLoadStatus.Fail } => [],
            FileInputNodeData file => [file],
            FileGroupInputNodeData group => Supported(group.Files),
            _ => [],
        });
    }

    /// <summary>
    /// Builds the workbook for a single node in <paramref name="directory"/>,
    /// letting every registered report write into it.
    /// </summary>
    private async ValueTask<FileInfo?> Export(
        IInputNodeData nodeData,
        DirectoryInfo directory,
        IProgress<int> progressItem,
        CancellationToken token)
    {
        // A null result means no frame index could be obtained, and the node is then skipped with
        // no workbook.
        var videoInfo = await LoadFileInfo(nodeData, token).ConfigureAwait(false);
        if (videoInfo?.SourceFilePath is not { } sourcePath)
        {
            return null;
        }

        // The workbook gets a random name in the temp directory so parallel nodes never collide,
        // and it is moved to its final path by the caller.
        var outputPath = directory.NewRandomFile().FullName;
        outputPath = Path.ChangeExtension(outputPath, ".xlsx");
        // The forced codec is only read for BaseInputNodeData. Other node types probe with a null
        // codec.
        var codec = (nodeData as BaseInputNodeData)?.ForceInputCodec.GetValue();

        progressItem.Report(0);
        // Probing is mapped to 0–85 and report writing to 85–100 of the job's progress. A probe at
        // 50% reports 50*85/100 = 42.
        var probePhaseProgressWeight = 85;
        var writePhaseProgressWeight = 15;

        Progress<int> probeProgress = new(percent => progressItem.Report(percent * probePhaseProgressWeight / 100));

        var probeData = ProbeDataProvider.Probe(
            new FileInfo(sourcePath),
            codec,
            probeProgress,
            token);

        // The workbook is disposed when Export returns, which happens after SaveAs has written it
        // to disk.
        using var workbook = WorkbookFactory.Invoke();

        var totalReports = Reports.Count;
        var processedReports = 0;
        // With 4 reports, finishing the first gives 25%, which reports 85 + 25*15/100 = 88.
        // Finishing all four gives 100.
        IProgress<int> reportProgress = new Progress<int>(percent =>
            progressItem.Report(probePhaseProgressWeight + percent * writePhaseProgressWeight / 100));

        await Reports.ForEachAsync(async report =>
        {
            await report.Write(workbook, nodeData, probeData, token);
            processedReports++;
            reportProgress.Report(processedReports * 100 / totalReports);
        }).ConfigureAwait(false);

        // Saving happens only after every report has written into the workbook.
        workbook.SaveAs(outputPath);
        return new FileInfo(outputPath);
    }

    /// <inheritdoc />
    public async Task ExportAnalysis(IReadOnlyList<IInputNodeData> nodes, CancellationToken token)
    {
        // Filtering happens before the license check and the dialog, so an empty or fully
        // unsupported selection returns silently.
        nodes = [.. Supported(nodes)];

        if (nodes.Count == 0)
        {
            return;
        }

        // Here an enabled Export feature shows the unlicensed message and stops, which matches
        // CanExport returning false.
        if (FeatureToggle.IsFeatureEnabled(LicenseFeature.Export))
        {
            await FeatureToggle
                .ShowUnlicensedFeatureMessage(LicenseFeature.Export)
                .ConfigureAwait(false);
            return;
        }

        // The dialog is seeded with the configured save directory and a file name of the default
        // output name plus a localized suffix.
        var dialog = OutputDialogFactory(nodes, DialogData.ExcelNoCsv with
        {
            Title = StringLocalizer[LocalizationKey.Export_FrameAnalysis_Header],
            InitialDirectory = WorkflowOptions.CurrentValue.BestSaveDirectory(),
            FileName = WorkflowOptions.CurrentValue.DefaultOutputFileName + "-" + StringLocalizer[LocalizationKey.Export_FrameAnalysis_Suffix],
        });

        // A false dialog result means the user cancelled, so no job is created.
        if (await DialogService.ShowDialog(dialog).ConfigureAwait(false) is false)
        {
            return;
        }

        var cancellationManager = new CancellationManager();
        // Linking lets either the caller's token or the job's cancellation manager stop the
        // parallel loop.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(token,
            cancellationManager.GetNextToken());

        var progressItem = JobFactory(cancellationManager);
        // The job is marked Processing before any work, and every path below sets Success or
        // Failure.
        progressItem.State = ProgressState.Processing;

        try
        {
            var outputBag = new ConcurrentBag<string>();

            await TempFileManager
                .DoInTempDirectory(async dir =>
                {
                    // Nodes run concurrently, which is why outputs go into a ConcurrentBag. All of
                    // them share the one temp directory and the one progress job.
                    await Parallel.ForEachAsync(nodes, cts.Token, async (nodeData, nodeToken) =>
                    {
                        var outputPath = dialog.OutputPath(nodeData);
                        // A node with no output path from the dialog is skipped.
                        if (string.IsNullOrWhiteSpace(outputPath))
                        {
                            return;
                        }

                        var file = await Export(nodeData, dir, progressItem, nodeToken).ConfigureAwait(false);
                        // The move overwrites any existing file at the chosen path. When Export
                        // returned null there is nothing to move.
                        file?.MoveTo(outputPath, true);
                        // The path is added and sent to the Reports output group after the move
                        // attempt.
                        outputBag.Add(outputPath);
                        Messenger.Send(new SendOutputToInputFileGroupMessage(outputPath, OutputGroup.Reports));
                    }).ConfigureAwait(false);
                }, Logger)
                .ConfigureAwait(false);

            // History is recorded once, after every node has finished, with all collected output
            // paths.
            WorkflowHistory.Record(new SimpleHistoryEventMessage
            {
                Name = StringLocalizer[LocalizationKey.FrameReport_HistoryMessageName],
                Description = StringLocalizer[LocalizationKey.FrameReport_HistoryMessageDescription],
                Outputs = [.. outputBag],
            });
            progressItem.State = ProgressState.Success;
        }
        catch (Exception exception)
        {
            // Any exception, including cancellation, ends here: the job is marked Failure and the
            // error is logged, not rethrown.
            progressItem.State = ProgressState.Failure;
            Log.ErrorWritingAnalysis(Logger, exception);
        }
    }

    /// <summary>
    /// Makes sure the node's metadata and frame index are loaded and returns its
    /// video information, or <c>null</c> when no index is available.
    /// </summary>
    private async ValueTask<VideoFileInfo?> LoadFileInfo(IInputNodeData nodeData, CancellationToken token)
    {
        // Metadata is loaded only when it was never loaded or has gone stale. Failed loads never
        // reach here because Supported drops them.
        if (nodeData is BaseFileInputNodeData { MetadataLoadStatus: MetadataLoadStatus.None or MetadataLoadStatus.Stale })
        {
            await FileLoader.LoadNodeData([nodeData], null, token).ConfigureAwait(false);
        }

        var fileInfo = await IndexService.GetFileInfo(nodeData, null, token).ConfigureAwait(false);
        // Without an index there are no frames to analyse, so the caller skips the node.
        if (fileInfo?.Index is not { } index)
        {
            return null;
        }

        // Frames are loaded before returning, so the reports can read the index once Export has
        // the file info.
        await index.LoadFramesAsync(token).ConfigureAwait(false);
        return fileInfo;
    }
}

/*
 * Helpers for the interrogate tab, covering frame navigation, file matching, metadata export and
 * player clearing. The two frame lookups pick a jump target from the current marked section and
 * any subclip references. Export collection loads each file's info, metadata, stream hashes, index
 * and EXIF data in turn. It appends one record per file to a caller-owned list and moves the job's
 * progress bar forward as it goes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Pdf.Metadata;
using INPUT.Services.Workflows;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.Views.Interrogate;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable,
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
    private Frame? GetPreviousMarkInFrame(Frame current)
    {
        // Candidates are the marked section's mark-in plus every subclip start, with nulls
        // dropped. They are sorted by Frame.Compare against the current frame, largest first.
        var candidates = new[] { GetCurrentMarkedSection(false, null)?.MarkIn?.MarkedFrame }
            .Concat(this.References.OfType<ISubclipNode>().Select(sc => sc.Subclip?.StartingFrame))
            .OfType<Frame>()
            .Select(f => (Frame: f, Distance: Frame.Compare(f, current)))
            .OrderByDescending(pair => pair.Distance)
            .ToList();
        // When nothing compares below zero, FirstOrDefault returns a default tuple whose Frame is
        // null, so the ?? fallback runs.
        var candidate = candidates.FirstOrDefault(pair => pair.Distance < 0).Frame;
        // Falls back to the lowest-comparing candidate. It yields null when there are no
        // candidates at all.
        return candidate ?? candidates.LastOrDefault().Frame;
    }

    private Frame? GetNextMarkOutFrame(Frame current)
    {
        // This mirrors the mark-in lookup, but uses the mark-out and subclip ends sorted
        // ascending, so the first positive comparison is taken.
        var candidates = new[] { GetCurrentMarkedSection(false, null)?.MarkOut }
            .Concat(this.References.OfType<ISubclipNode>().Select(sc => sc.Subclip?.EndingFrame))
            .OfType<Frame>()
            .Select(f => (Frame: f, Distance: Frame.Compare(f, current)))
            .OrderBy(pair => pair.Distance)
            .ToList();
        var candidate = candidates.FirstOrDefault(pair => pair.Distance > 0).Frame;
        // With no later candidate, the last pair in ascending order (the highest comparison) is
        // used. The result is null only if the list is empty.
        return candidate ?? candidates.LastOrDefault().Frame;
    }

    private static bool IsWithinSubclip(Subclip? subclip, Frame snap)
    {
        // A null subclip places no limit, so every frame counts as inside. Both ends are
        // inclusive.
        return subclip is null || (subclip.StartingFrame <= snap && snap <= subclip.EndingFrame);
    }

    private static bool IsCurrentFile(FileInputNode fin, VideoFileInfo currentFile)
    {
        // A node matches when either its current or its original path equals the file's original
        // path.
        return fin.FilePath == currentFile.OriginalFilePath ||
               fin.OriginalFilePath == currentFile.OriginalFilePath;
    }

    /// <summary>
    /// currentFileIndex is passed by value, so its increments here are not seen by the caller.
    /// </summary>
    private async Task CollectExportableMetadataAsync(List<BaseFileInputNode> files, List<PdfExportableMetadata> inputData, INPUT.ViewModels.FileList.ExportMetadataJob progressItem, int currentFileIndex, CancellationToken token)
    {
        foreach (var fileNode in files)
        {
            var fileData = await IndexService.GetFileInfo(fileNode, FileList, FileLoader, token).ConfigureAwait(false);

            // Cancellation is checked once per file, after the file info has loaded.
            token.ThrowIfCancellationRequested();
            var generalData = await MetadataLoader.LoadFileMetadata(fileData, fileNode).ConfigureAwait(false);

            var generalOptions = MetadataLoader.LoadGeneralMetadata(fileData, fileNode);
            var locationOptions = MetadataLoader.LoadLocationMetadata(fileData, fileNode);

            // Node metadata is kept except for keys listed as hidden from reports.
            var extraOptions = fileNode.NodeMetadata
                .GetMetadataList(k => !Lib.NodeData.Metadata.ReportHiddenKeys.Contains(k));

            // Stream hashes are calculated concurrently before the record is built. The loop's
            // cancellation token is not passed to them.
            await Parallel.ForEachAsync(
                generalData.Streams.SelectMany(x => x.Items)
                    .Where(x => x.IsCalculable && x.Type == FfmpegMetadataItemType.StreamHash),
                async (item, _) =>
                {
                    // Each hash item carries its own calculator.
                    await item.CalculateCommand.ExecuteAsync(null);
                }
                ).ConfigureAwait(false);

            if (fileData is not null)
            {
                await LoadIndexAsync(fileData, fileData.Index, generalData).ConfigureAwait(false);
            }

            ExifData? exifData = null;
            if (fileNode is FileInputNode fileInput)
            {
                await _MetadataService.LoadMetadataOnNode(fileInput, token).ConfigureAwait(false);
                // Empty EXIF data is stored as null rather than as an empty object.
                exifData = fileInput.ExifData?.Empty == false ? fileInput.ExifData : null;
            }

            inputData.Add(new PdfExportableMetadata(fileNode.GetData(), generalData, generalOptions,
                locationOptions, extraOptions, exifData));

            // This scales to the first half of the bar. For example, with 4 files and index 2, the
            // value is 200/8 = 25. Because the loop only runs when files is non-empty, the divisor
            // is never zero.
            progressItem.Progress = currentFileIndex * 100 / (files.Count * 2);
            currentFileIndex++;
        }
    }

    /// <summary>
    /// The file being interrogated was removed from the list, so the player lets go of it.
    /// </summary>
    async void IRecipient<InterrogatedFileRemovedMessage>.Receive(InterrogatedFileRemovedMessage message)
    {
        // Because this is an async void handler, an exception from clearing cannot be awaited by
        // the sender.
        await ClearPlayerAsync().ConfigureAwait(false);
    }

    private Action<WorkflowOptions> CreateLastMarkerFolderUpdate(string groupName)
    {
        // The returned action only assigns the folder name when it is later invoked on a
        // WorkflowOptions instance.
        return x => x.LastMarkerFolder = groupName;
    }
}

/*
 * Loads a selected input node into the interrogate tab's player and starts playback. The node is
 * first resolved to a file node, and remote file nodes are requeued. A cancellation token and a
 * semaphore then let only one load run at a time. While holding the semaphore, the code loads the
 * file, plays the video, picks the matching stream node, works out the file's start time and, when
 * resuming, an offset into the new file. Cancellation, a failed load or metadata, a content
 * warning or a failed focus ends it early, and the finally block clears IsLoading and releases the
 * semaphore.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Services;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Tabs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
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
        IWaveformPlayer,
        IRecipient<ProjectLoadedMessage>,
        INotifyPropertyChanged
{
    /// <summary>
    /// With isResumeMode, the wall-clock time of the current frame is carried over so playback can
    /// resume at the same moment in the newly loaded file.
    /// </summary>
    public async Task LoadNode(BaseInputNode? node, bool isPaused, bool autoPlay, bool isResumeMode = false)
    {
        // When ResolveFileNode returns null, the node passed in is played as given.
        var fileNode = await ResolveFileNode(node!).ConfigureAwait(false);

        var playedNode = fileNode ?? node;
        if (playedNode is FileInputNode { IsRemoteNode: true } playedFileNode)
        {
            Messenger.Send(new RequeueRemoteNodeMessage([playedFileNode]));
        }

        try
        {
            // The token is taken before waiting, so a cancelled wait throws
            // OperationCanceledException, which the outer catch absorbs without touching IsLoading
            // or the semaphore.
            var cancellationToken = _PlayCancellation.GetNextToken();

            await _PlaySemaphore.WaitAsync(cancellationToken);

            IsLoading = true;

            try
            {
                DateTime? resumeFileDateTime = null;
                // This is read before LoadNodeFile runs, while CurrentFileNode, CurrentFrame and
                // CurrentMetadata still describe the previous playback.
                if (isResumeMode && CurrentFileNode is { } resumeNode &&
                    CurrentFrame is { } resumeFrame &&
                    CurrentMetadata is { } resumeMetadata)
                {
                    resumeFileDateTime = _FileDateTimeFinder.GetFrameTime(resumeNode, resumeFrame, resumeMetadata);
                }

                var loaded = await LoadNodeFile(playedNode, cancellationToken, resumeFileDateTime.HasValue)
                    .ConfigureAwait(false);

                // The metadata failure check looks at the requested node, not at the resolved file
                // node.
                if (cancellationToken.IsCancellationRequested ||
                    !loaded ||
                    node is BaseFileInputNode { MetadataLoadStatus: MetadataLoadStatus.Fail })
                {
                    return;
                }

                await PlayVideoAsync(CurrentFile, node, cancellationToken).ConfigureAwait(false);

                // The stream is chosen by the video stream's index, then the audio stream's, then
                // 0.
                var targetIndex = VideoPlayerViewModel.VideoStream?.Index ??
                                  VideoPlayerViewModel.AudioStream?.Index ?? 0;

                // For a subclip, Single throws unless there is exactly one video stream.
                var stream = node switch
                {
                    SubclipInputNode subclip => subclip.Streams.Single(s => s.Stream.IsVideo),
                    StreamInputNode streamInputNode => streamInputNode,
                    FileInputNode fileInputNode => fileInputNode.Streams.FirstOrDefault(s => s.Stream.Index == targetIndex),
                    _ => null
                };

                CurrentStreamNode = stream;

                // A marker node stays the played node; any other node is replaced by the chosen
                // stream node.
                PlayedNode = node as MarkerInputNode ?? (BaseInputNode?)CurrentStreamNode;

                DateTime? fileDateTime;

                if (CurrentStreamNode is SubclipStreamInputNode subclipStreamInputNode)
                {
                    // Subclip streams take their start time from the source file found by its id in
                    // FileList, since the subclip node's own metadata is not used here.
                    fileDateTime = FileList.GetAllDescendants()
                        .OfType<BaseInputNode>()
                        .FirstOrDefault(n => n.Id == (subclipStreamInputNode.FileNode as SubclipInputNode)?.SourceId)?.NodeMetadata
                        .GetFileDateTime(_TimeZoneProvider.Current);
                }
                else if (CurrentStreamNode is not null)
                {
                    fileDateTime = CurrentStreamNode.NodeMetadata.GetFileDateTime(_TimeZoneProvider.Current);
                }
                else
                {
                    fileDateTime = null;
                }

                // Example: resume time 10:05, file start 10:00, duration 30 minutes, so the end is
                // 10:30 and ResumeMark is 5 minutes. A resume time equal to the start, or at or
                // past the end, gives null.
                if (resumeFileDateTime is { } resumeStart &&
                    fileDateTime is { } actualStart &&
                    actualStart < resumeStart &&
                    actualStart + PlaybackDuration is { } actualEnd &&
                    resumeStart < actualEnd)
                {
                    ResumeMark = resumeStart - actualStart;
                }
                else
                {
                    ResumeMark = null;
                }

                // With a content warning showing, the file stays loaded, but focus and playback
                // are not started.
                if (ShowContentWarning)
                {
                    return;
                }

                if (!await Focus(node, cancellationToken).ConfigureAwait(false))
                {
                    return;
                }

                await StartPlaybackAsync(
                        Subclip,
                        isPaused,
                        CurrentMetadata,
                        cancellationToken,
                        autoPlay)
                    .ConfigureAwait(false);
            }
            finally
            {
                // This runs only after the semaphore was acquired, so every successful wait is
                // released exactly once.
                IsLoading = false;
                _PlaySemaphore.Release();
            }
        }
        catch (OperationCanceledException)
        {
            // Swallow
        }
    }
}

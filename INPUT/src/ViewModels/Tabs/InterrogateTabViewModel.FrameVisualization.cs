/*
 * Loads an interrogated media file into the tab, starts playback of a chosen input node, and shows
 * a single frame as a still image in the video player. Interrogate loads metadata first, then
 * resets the duration, raises visibility notifications and reloads references. VisualizeFrame
 * snaps a temporary frame to an indexed one, points the player at that frame's video stream,
 * pauses playback, fetches the bitmap, and sets CurrentFrame last. ItemsToCheck yields a node's
 * own metadata followed by the metadata of each of its streams.
 */
using System.Buffers;
using System.Windows;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Utilities;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using Microsoft.FeatureManagement;
using Microsoft.Win32;
using Stream = INPUT.Lib.Models.Stream;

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
    public async Task ResumeMarkerIfVideoAsync()
    {
        // Files without video streams return at once, so the mark state is left untouched for
        // audio-only input.
        if (!CurrentFileHasVideoStreams) return;

        await ResumeMarkImplementation().ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously interrogates a media file and populates its properties and metadata.
    /// </summary>
    /// <param name="fileInfo">The file to interrogate; must not be null and must exist on disk.</param>
    /// <param name="streamIndex">Optional zero-based index of the video stream to interrogate; if null, the dominant stream is chosen.</param>
    /// <param name="inputFrameRate">Optional input frame rate (frames per second).</param>
    /// <param name="token">Optional cancellation token.</param>
    /// <returns>A task that completes when interrogation and metadata generation have finished.</returns>
    public async Task Interrogate(
        VideoFileInfo fileInfo,
        int? streamIndex,
        double? inputFrameRate,
        CancellationToken token = default)
    {
        await LoadFromMetadata(fileInfo, streamIndex, inputFrameRate, token);
        // _Duration is cleared only after metadata has loaded; the two notifications let bindings
        // re-read browser and viewer visibility for the new file.
        _Duration = null;
        OnPropertyChanged("IsBrowserVisible");
        OnPropertyChanged("IsVideoViewerVisible");
        ReloadReferences();
    }

    private async Task ProcessCurrentFileForNewMarkedInputSectionAsync(
        VideoFileInfo? currentFile,
        BaseInputNode node,
        CancellationToken token)
    {
        if (currentFile is not null)
        {
            if (node is SubclipInputNode subclipInputNode)
            {
                // A subclip drops its full-clip marked sections before it is played.
                subclipInputNode.ClearFullClipMarkedSections();

                // Subclip inherits InputFrameRate from its parent FileInputNode
                if (subclipInputNode.InputFrameRate is null)
                {
                    // SingleOrDefault throws if two input nodes share the source id; when none
                    // matches, the subclip's frame rate stays null.
                    var currentParent = FileList.GetAllInputNodes()
                        .OfType<BaseInputNode>()
                        .SingleOrDefault(x => x.Id == subclipInputNode.Subclip.SourceInputNodeId);

                    if (currentParent is not null)
                        subclipInputNode.InputFrameRate = currentParent.InputFrameRate;
                }
            }

            await PlayVideoAsync(currentFile,
            node,
            token);

            // Handlers are registered after playback starts, using CurrentFileNode as it stands
            // then rather than the node argument.
            RegisterMetadataUpdateHandlers(CurrentFileNode, CurrentFileNode);
        }
    }

    private async Task VisualizeFrame(
        Lib.Models.Framing.Frame frame,
        CancellationToken token = default)
    {
        // The subclip check runs before the null-file check, so it happens even when no file is
        // loaded.
        ClearSubclipIfNecessary(frame);

        var fileInfo = CurrentFile;
        if (fileInfo is null) return;

        LoopInOutMarks = false;

        // The index lookup replaces a TempFrame with the nearest indexed frame; if it returns
        // null, the TempFrame itself is used.
        if (frame is TempFrame tempFrame)
            frame = fileInfo.Index.GetNearestFrame(tempFrame) ?? frame;

        var stream = fileInfo.GetStream(frame.StreamIndex);
        // Only a video stream replaces the player's stream; a frame from an audio stream or an
        // unknown index leaves the previous stream in place.
        if (stream is not null && stream.IsVideo)
            VideoPlayerViewModel.VideoStream = stream;

        await VideoPlayerViewModel.Pause();
        // Checking cancellation after the pause means a cancelled request never asks BitmapService
        // for an image.
        token.ThrowIfCancellationRequested();
        // The player is held in a local because the awaited fetch uses ConfigureAwait(false), so
        // the code after it may not resume on the original context.
        var videoPlayer = VideoPlayerViewModel;
        var bitmap = await BitmapService.GetImageAsync(fileInfo, frame, CurrentFileNode as FileInputNode, token).ConfigureAwait(false);

        videoPlayer.FrameImage = bitmap;
        // A second cancellation check lets a cancelled fetch still show its image but leaves
        // CurrentFrame unchanged.
        token.ThrowIfCancellationRequested();
        CurrentFrame = frame;
    }

    /// <summary>
    /// The node's own metadata comes first; stream metadata follows only for a FileInputNode, and a
    /// null node yields nothing.
    /// </summary>
    static IEnumerable<Lib.NodeData.Metadata> ItemsToCheck(BaseInputNode? node)
    {
        // Check main/file-level metadata first
        if (node != null)
        {
            yield return node.NodeMetadata;
        }

        if (node is FileInputNode fileInputNode)
        {
            foreach (var stream in fileInputNode.Streams)
            {
                // Stream-level metadata next
                yield return stream.NodeMetadata;
            }
        }
    }
}

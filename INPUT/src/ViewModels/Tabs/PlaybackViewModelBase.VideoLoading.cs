/*
 * Loads a file into the video player for a tree node and updates the node to match. PlayVideoAsync
 * picks a stream index and frame rate from the node kind, passes them through the overridable
 * LoadFromMetadata to the player, then updates the node's expansion or frame rate, flags the
 * stream the player chose, and sets up frame stepping. A null file does nothing.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Dialogs;
using INPUT.Views.Tabs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Diagrams.Core;

namespace INPUT.ViewModels.Tabs;


/// <summary>
/// Base ViewModel with common playback functionality
/// </summary>
public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress {


    /// <summary>
    /// Loads the video for playback and rendering, including optional stream selection.
    /// </summary>
    protected async Task PlayVideoAsync(VideoFileInfo? currentFile, BaseInputNode node, CancellationToken token) {
        if (currentFile is not null) {

            // Clear any previously accumulated full-clip mark sections when the clip changes
            if (node is SubclipInputNode subclip) {
                subclip.ClearFullClipMarkedSections();
            }

            // A stream node uses its own stream. A subclip with several streams uses its one video
            // stream, and Single throws if there is no video stream or more than one. A subclip
            // with exactly one stream uses the subclip's stream index. Anything else passes null.
            int? streamIndex = node is StreamInputNode streamNode
                    ? streamNode.Stream.Index
                    : node is SubclipInputNode { Streams.Count: > 1 } subclipNode
                        ? subclipNode.Streams.Single(s => s.Stream.IsVideo).Stream.Index
                        : node is SubclipInputNode { Streams.Count: 1 } subclipNode1
                            ? subclipNode1.Subclip.StreamIndex
                            : null;

            // A stream node with no rate of its own falls back to its file node's rate. For
            // example, a null stream rate and a file rate of 25 give 25.
            var inputFrameRate = node is StreamInputNode { } n
                ? n.InputFrameRate is null
                    ? n.FileNode.InputFrameRate
                    : node.InputFrameRate
                : node.InputFrameRate;

            await LoadFromMetadata(currentFile, streamIndex, inputFrameRate, token).ConfigureAwait(false);

            // Multi-track files get expanded; stream nodes keep the frame rate used for playback.
            if (node is FileInputNode { Metadata: { } metadata } && metadata.IsMultiTrackFile()) {
                // A subclip node stays collapsed even when the file is multi-track.
                node.IsItemExpanded = node is not SubclipInputNode;
            } else if (node is StreamInputNode) {
                // Stores the resolved rate, including the file's fallback rate, on the stream
                // node.
                node.InputFrameRate = inputFrameRate;
            }

            // Mark the node as playing
            if (node is FileInputNode n1) {
                // Reads the stream the player actually selected, so this must run after
                // LoadFromMetadata.
                int? videoStreamIndex = VideoPlayerViewModel.VideoStream?.Index;
                if (videoStreamIndex is not null) {
                    int idx = videoStreamIndex.GetValueOrDefault();
                    StreamInputNode? videoStreamNode1 = n1.Streams.FirstOrDefault(x => x.Stream.Index == idx);
                    if (videoStreamNode1 is not null) {
                        videoStreamNode1.State = InputNodeState.BeingInterrogated;
                    }
                }
            }

            // Stops before frame stepping is set up if loading was cancelled.
            token.ThrowIfCancellationRequested();

            // Configure frame stepping from known ffmpeg metadata
            FrameStepper.Initialize(currentFile);
        }
    }

    private protected virtual async Task LoadFromMetadata(
        VideoFileInfo fileInfo,
        int? streamIndex,
        double? inputFrameRate,
        CancellationToken token) {
        // Overridable so that derived view models can change how the player is initialised.
        ArgumentNullException.ThrowIfNull(fileInfo);

        await VideoPlayerViewModel.InitAsync(fileInfo, streamIndex, inputFrameRate, token).ConfigureAwait(false);
    }
}

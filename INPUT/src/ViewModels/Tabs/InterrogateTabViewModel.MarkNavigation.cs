/*
 * Edits the in/out marks of the file being interrogated, moves playback to those marks, and jumps
 * to frames taken from selected nodes. Setting an in mark stores a distance computed from the
 * chosen frame, drops an out mark that no longer follows it, then passes the frame and section to
 * SetMarks. Jumps to marks prefer the focused subclip and fall back to the node's marked section.
 */
#region

using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

#endregion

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
    IRecipient<ProjectLoadedMessage>, IWaveformPlayer {
    /// <summary>
    /// A null frame means the current frame. Nothing changes when no file with an index is loaded
    /// or no marked section comes back.
    /// </summary>
    public async Task SetMarkInFrame(Frame? frame) {
        if (CurrentFile?.Index is not null) {
            frame ??= CurrentFrame; //current frame to be set as in frame

            var currentMarkedFrames = GetCurrentMarkedSection(true);
            if (currentMarkedFrames is null) {
                return;
            }

            // MarkIn holds the result of CalculateDistance, not the frame itself, so NodeInFrame
            // reads the frame back through MarkedFrame.
            currentMarkedFrames.MarkIn = await CalculateDistance(frame).ConfigureAwait(false);
            OnPropertyChanged("MarkIn");
            if (currentMarkedFrames.MarkOut is not null && Frame.Compare(currentMarkedFrames.MarkOut, frame) <= 0) {
                currentMarkedFrames.MarkOut = null; //if markOut is at or before the new in frame, remove it
                OnPropertyChanged("MarkOut");
            }

            SetMarks(frame, currentMarkedFrames);
        }
    }

    public async Task RunToCurrentMarkInFrame() {
        if (CurrentFrame is not null) {
            // The focused subclip's in frame wins over the node's marked section. With neither,
            // playback does not move.
            var f = FocusedSubclip?.Subclip?.InFrame ?? NodeInFrame();

            if (f is not null) {
                await JumpTo(f, CancellationToken.None).ConfigureAwait(false);
            }
        }
    }

    public async Task RunToCurrentMarkOutFrame() {
        if (CurrentFrame is not null) {
            var f = FocusedSubclip?.Subclip?.OutFrame ?? NodeOutFrame();

            if (f is not null) {
                await JumpTo(f, CancellationToken.None).ConfigureAwait(false);
            }
        }
    }

    /// <summary>The in frame of the current node's marked section, if any.</summary>
    private Frame? NodeInFrame() => GetCurrentMarkedSection()?.MarkIn?.MarkedFrame;

    /// <summary>The out frame of the current node's marked section, if any.</summary>
    private Frame? NodeOutFrame() => GetCurrentMarkedSection()?.MarkOut;

    /// <summary>
    /// The player loops only while in/out looping is on and a marked section is given.
    /// </summary>
    private Task UpdateLoopPlaybackAsync(MarkedSection? section) {
        VideoPlayerViewModel.LoopPlayback = LoopInOutMarks && section is not null;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The frame argument is ignored. Passing a null section forces the player's loop flag to false
    /// before SetMarks clears the marks.
    /// </summary>
    public async Task ClearMarks(Frame? _ = null) {
        LoopInOutMarks = false;
        await UpdateLoopPlaybackAsync(null).ConfigureAwait(false);
        SetMarks(CurrentFrame, null);
    }

    public async Task OnItemsSelected(IList selection, CancellationToken token) {
        if (selection?.Count == 1) {
            var n = selection[0];
            // Subclip nodes jump to their starting frame and marker input nodes to their source
            // frame. Other nodes, and null, empty or multiple selections, leave playback where it
            // is.
            var f = n is ISubclipNode { Subclip.StartingFrame: { } sf } ? sf
                : n is MarkerInputNode { SourceFrame: { } mf } ? mf
                : null;
            if (f is not null) {
                await JumpTo(f, token).ConfigureAwait(false);
            }
        }
    }
}

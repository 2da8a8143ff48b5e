/*
 * Handles moving between files and stepping frames for a playback tab. The skip commands flatten
 * the active file groups into a filtered list of nodes that can be navigated to. They find the
 * played node in that list, using the owning subclip when a subclip stream is playing. They then
 * send a RequestInterrogateMessage for the neighbouring node. Skipping is disabled while the
 * current video file is streaming.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress {
    [RelayCommand(CanExecute = nameof(CanSlowDown))]
    private async Task OnSlowDown() {
        await VideoPlayerViewModel.ToggleSpeedAsync();
    }

    /// <summary>
    /// Slowing down is enabled only while the player reports being sped up.
    /// </summary>
    private bool CanSlowDown() {
        return VideoPlayerViewModel.IsSpedUp;
    }

    protected bool CanSkipFile => !IsCurrentVideoFileStreaming;

    [RelayCommand(CanExecute = nameof(CanSkipFile))]
    protected virtual Task SkipToPreviousFile() {
        FilterFilesAndSkip(SkipToPreviousNode);
        return Task.CompletedTask;
    }

    [RelayCommand(CanExecute = nameof(CanSkipFile))]
    protected virtual Task SkipToNextFile() {
        FilterFilesAndSkip(SkipToNextNode);

        return Task.CompletedTask;
    }

    /// <summary>
    /// skipFile receives the current node's index and the filtered list, and decides which
    /// neighbour to request.
    /// </summary>
    private void FilterFilesAndSkip(Action<int, List<IInputNode>> skipFile) {
        var allNodes = FileList.ActiveFileGroups
            .GetAllDescendants()
            .Where(GetFilteredNodes)
            .ToList();

        // GetFilteredNodes rejects subclip streams, so a playing subclip stream is located through
        // the subclip whose Streams contain it. First throws if no listed subclip holds that
        // stream.
        var nodeToSkipTo = PlayedNode is SubclipStreamInputNode currentSubclipStream
            ? allNodes
                .OfType<SubclipInputNode>()
                .First(s => s.Streams.Contains(currentSubclipStream))
            : PlayedNode;

        if (nodeToSkipTo is null) {
            return;
        }

        var indexOfCurrentNode = allNodes.IndexOf(nodeToSkipTo);
        // Allows clicking on map marker even if not sync'ed to a file
        if (indexOfCurrentNode < 0) {
            return;
        }

        skipFile(indexOfCurrentNode, allNodes);
    }

    private void SkipToPreviousNode(int currentIndex, List<IInputNode> allNodes) {
        // There is no wrap-around, so at the first node nothing is sent.
        if (currentIndex <= 0) {
            return;
        }

        // A neighbour that is not a BaseInputNode ends the skip; the search does not move further.
        if (allNodes[currentIndex - 1] is not BaseInputNode previousNode) {
            return;
        }

        Messenger.Send(new RequestInterrogateMessage(previousNode));
    }

    private void SkipToNextNode(int currentIndex, List<IInputNode> inputNodes) {
        // With three nodes, index 2 is the last one (2 >= 2), so nothing is sent.
        if (currentIndex >= inputNodes.Count - 1) {
            return;
        }

        if (inputNodes[currentIndex + 1] is not BaseInputNode nextNode) {
            return;
        }

        Messenger.Send(new RequestInterrogateMessage(nextNode));
    }

    /// <summary>
    /// Keeps childless files, subclips, PDFs, markers, and non-subclip video streams. A file with
    /// children that is neither a subclip nor a PDF is therefore reached through its video streams
    /// rather than itself.
    /// </summary>
    private bool GetFilteredNodes(IInputNode node) {
        var currentNode = node;

        if (currentNode is not StreamInputNode streamNode) {
            if (currentNode is FileInputNode fileNode) {
                // A file without children is always a node to navigate to
                if (!fileNode.Children.Any()) {
                    return true;
                }

                if (currentNode is SubclipInputNode or PdfFileInputNode) {
                    return true;
                }

                return false;
            }

            return currentNode is MarkerInputNode;
        }

        var stream = streamNode.Stream;

        // In the case of a real-time video stream, the stream is null. We can skip
        if (stream is null) {
            return false;
        }

        // Audio and other non-video streams, and every subclip stream, are rejected here.
        if ((stream.IsVideo && streamNode is not SubclipStreamInputNode) is false) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A position chosen on the map is queued as a seek instead of being applied immediately.
    /// </summary>
    protected virtual async Task OnPositionSelected(double seekPosition) {
        await QueueMapSeek(seekPosition);
    }

    protected virtual void AfterSeekToPosition(double seekPosition) {
        // Do nothing by default
    }

    public async Task OnKeyPress(KeyEventArgs keyEventArgs) {
        // Keys other than those listed are ignored.
        switch (keyEventArgs.Key) {
            case Key.PageUp:
            case Key.OemComma:
            case Key.Left:
                await StepFrame(false);
                break;
            case Key.PageDown:
            case Key.OemPeriod:
            case Key.Right:
                await StepFrame(true);
                break;
        }
    }
}

/*
 * Handles backwards playback and snap-to navigation for the playback tab. Backwards playback
 * pauses the player and steps back one frame at a time, paced to the video frame rate unless fast
 * rewind is on. It stops at the stream's first indexed frame or when its cancellation token fires.
 * Snap-to resolves a requested frame through SnapToResolver, sets it as the current frame and
 * displays its image.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Converters;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Base class for file viewer tab view models that support playback (e.g., audio, video).
/// </summary>
public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    /// <summary>
    /// Handles an incoming snap-to message.
    /// </summary>
    private async void OnSnapToMessageReceived(SnapToMessage message)
    {
        // This is an async void handler, so awaiting here keeps the snap-to work running after the
        // message callback returns.
        await OnSnapToMessage(message).ConfigureAwait(false);
    }

    /// <summary>
    /// Toggles fast rewind and restarts backwards playback. Has no effect for audio-only files.
    /// </summary>
    private async Task ToggleFastRewind()
    {
        if (VideoPlayerViewModel.IsAudioOnly)
        {
            return;
        }

        FastRewind = !FastRewind;
        if (PlaybackDirection != PlaybackDirection.Backward)
        {
            // Fast rewind is only kept on while playback direction is backward; otherwise the
            // toggle is reset.
            FastRewind = false;
        }

        await SimulateBackwardsPlayback();
    }

    /// <summary>
    /// Steps backwards frame by frame until the first frame is reached or playback is cancelled.
    /// </summary>
    private async Task SimulateBackwardsPlayback()
    {
        // Each run takes its own token from BackwardsPlaybackCancellationManager, and the loop
        // below ends once that token is cancelled.
        var token = BackwardsPlaybackCancellationManager.GetNextToken();
        await VideoPlayerViewModel.Pause();

        var lastStepTime = DateTime.Now;
        // Per-step delay from the stream's frame rate, for example 25 fps gives 1000 / 25 = 40 ms.
        var frameDelayMs = (int)(1000d / VideoPlayerViewModel.VideoStream?.FramesPerSecond ?? 25d);

        try
        {
            VideoPlayerViewModel.IsPlayingBackwards = true;
            while (true)
            {
                var canStepBack = false;
                // Without a video stream or an index, canStepBack stays false and the loop ends at
                // once.
                if (VideoPlayerViewModel.VideoStream != null && CurrentFile?.Index is { } index)
                {
                    var currentFrame = CurrentFrame;
                    var firstFrame = await index.GetFirstFrame(VideoPlayerViewModel.VideoStream.Index);
                    // Stepping continues until the current frame equals the first indexed frame of
                    // the video stream.
                    canStepBack = !currentFrame.Equals(firstFrame);
                }

                if (!canStepBack || token.IsCancellationRequested)
                {
                    break;
                }

                var elapsed = DateTime.Now - lastStepTime;
                if (!FastRewind && elapsed.TotalMilliseconds < frameDelayMs)
                {
                    // Waits only the rest of the frame time, for example 40 ms minus 15 ms already
                    // elapsed is 25 ms; cancelling the token during the wait throws and ends
                    // playback.
                    await Task.Delay(TimeSpan.FromMilliseconds(frameDelayMs - elapsed.TotalMilliseconds), token).ConfigureAwait(false);
                }

                await PreviousFrameImplementation(token);
                lastStepTime = DateTime.Now;
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Runs on normal exit and on cancellation, so the backwards flag is always cleared.
            VideoPlayerViewModel.IsPlayingBackwards = false;
        }
    }

    /// <summary>
    /// Resolves the frame requested by a snap-to message and displays it, if accepted.
    /// </summary>
    private protected async Task SnapTo(SnapToMessage message, Predicate<Frame>? accept, CancellationToken token)
    {
        if (CurrentFile == null)
        {
            return;
        }

        try
        {
            if (!message.StreamIndex.HasValue)
            {
                // A message without a stream index targets the stream of the current frame.
                message = message with { StreamIndex = CurrentFrame.StreamIndex };
            }

            var request = new FindFrameRequest(CurrentFile, message)
            {
                InputNode = CurrentFileNode,
                CurrentFrame = CurrentFrame
            };

            Frame? frame = await SnapToResolver.FindFrameAsync(request, token);
            if (frame == null)
            {
                return;
            }

            // The caller's predicate can reject the resolved frame before anything changes.
            if (accept != null && !accept(frame))
            {
                return;
            }

            await VideoPlayerViewModel.Pause().ConfigureAwait(false);
            // CurrentFrame is set before the image is fetched, so it stays updated even if no
            // image is returned.
            CurrentFrame = frame;

            var image = await FrameStepper.GetFrame(CurrentFile, frame, token).ConfigureAwait(false);
            if (image == null)
            {
                return;
            }

            await DisplayFrameImageAsync(image, frame, token);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Re-applies the snap-to target of the current interval while the file is being interrogated.
    /// </summary>
    private async Task SnapToCurrentIntervalAsync()
    {
        // Does nothing unless an interrogation is running and the current interval has a snap-to
        // record.
        if (!IsFileBeingInterrogated || CurrentIntervalSnapToRecord == null)
        {
            return;
        }

        var value = CurrentIntervalSnapToRecord.Value;
        var message = new SnapToMessage(
            value.Contains("", StringComparison.Ordinal) ? value : string.Concat("", value),
            CurrentIntervalSnapToRecord.MessageType,
            true,
            null);

        // Goes through the same handler as received snap-to messages.
        await OnSnapToMessage(message);
    }
}

/*
 * Handles seek-related playback actions: keyboard shortcuts dispatched to commands, switching from
 * reverse to forward playback, merging rapid map seek requests into one running seek loop, and the
 * interval-step dialog with its snap-to targets. The seek loop and its callers share _QueuedSeek,
 * where -1 means no loop is running.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using INPUT.ViewModels.Dialogs;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Geometry;
using INPUT.Messages;
using Norderio.Ffmpeg;
using System.Windows.Media;
using Esri.ArcGISRuntime.UI;
using INPUT.Services.Media;
using System.Timers;
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using INPUT.Commands;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    private async Task StepDataAsync()
    {
        if (!VideoPlayerViewModel.IsAudioOnly)
        {
            VideoPlayerViewModel.IncreasePlaybackSpeed();
            // When playing backwards, the player is paused before the direction changes and the
            // backward loop is cancelled, then the toggle resumes it forward.
            if (VideoPlayerViewModel.IsPlayingBackwards)
            {
                if (!VideoPlayerViewModel.IsPaused) await TogglePauseCommand.ExecuteAsync(null);
                PlaybackDirection = PlaybackDirection.Forward;
                BackwardsPlaybackCancellationManager.Cancel();
                await TogglePauseCommand.ExecuteAsync(null);
            }
        }
    }
    
    public virtual async Task KeyDownHandler(object s, KeyEventArgs keyEventArgs)
    {
        var command = KeyCommand(keyEventArgs.Key, keyEventArgs.KeyboardDevice.Modifiers);
        // Skipping already handled keys stops one press from firing two commands, and Handled is
        // set before the await.
        if (command != null && !keyEventArgs.Handled)
        {
            keyEventArgs.Handled = true;
            await command.ExecuteIfAbleAsync(null).ConfigureAwait(false);
        }
    }

    public async Task QueueMapSeek(double seekPosition)
    {
        ThrottleCancellationManager.Cancel();

        FrameStepper.Reset();

        // Stores the newest target. A previous value of 0 or more means a loop is already seeking
        // and will pick this target up, so only a caller that found -1 runs the loop.
        if (Interlocked.Exchange(ref _QueuedSeek, seekPosition) >= 0) return;


        do
        {
            try
            {
                CancelFrameStep();

                await VideoPlayerViewModel.SeekToPosition(seekPosition);
                AfterSeekToPosition(seekPosition);
            }
            catch (Exception e)
            {
                Logger.LogError(e, Localization.LocalizationExtension.Local("B0E74DB2-9B55-4FC7-B2DA-13E3C23C7E59"));
            }
            finally
            {
                var cSeek = Interlocked.CompareExchange(ref _QueuedSeek, 0, 0);
                // The loop goes on with the latest queued target unless it equals the one just
                // seeked. For example, while seeking to 10, requests for 20 then 30 arrive; only
                // 30 is kept, it is seeked next, then it matches and the loop ends.
                seekPosition = Math.Abs(cSeek - seekPosition) < double.Epsilon ? -1 : cSeek;
            }
        } while (seekPosition >= 0);

        // Resetting to -1 lets the next request start a new loop.
        Interlocked.Exchange(ref _QueuedSeek, -1);
    }


    public async Task Interval()
    {
        if (!IsFileBeingInterrogated) return;

        TrackTelemetryPageView(Localization.LocalizationExtension.Local("227D1343-36A8-4613-B975-664E75037268"));

        await VideoPlayerViewModel.Pause().ConfigureAwait(false);
        // With no stored interval record, a frame-type default is built. Otherwise the stored
        // value gets the localized prefix prepended unless it already contains it, and it keeps
        // its message type.
        var message = CurrentIntervalSnapToRecord == null
            ? new SnapToMessage(Localization.LocalizationExtension.Local("2E271DFB-A908-48C5-9C91-D0962D904861"),
                SnapToMessageType.Frame, true)
            : new SnapToMessage(CurrentIntervalSnapToRecord.Value.Contains(Localization.LocalizationExtension.Local("2E271DFB-A908-48C5-9C91-D0962D904861"))
                    ? CurrentIntervalSnapToRecord.Value
                    : $"{Localization.LocalizationExtension.Local("2E271DFB-A908-48C5-9C91-D0962D904861")}{CurrentIntervalSnapToRecord.Value}",
                CurrentIntervalSnapToRecord.MessageType, true);

        Messenger.Send(new StepIntervalViewModel(Messenger, Dispatcher, message, MessengerId),
            MessengerId);
    }
    
    public async Task SnapTo(SnapToMessage? message)
    {
        // Interval messages are stored for Interval to reuse; anything else, null included,
        // replaces CurrentSnapToRecord.
        if (message != null && message.IsInterval)
        {
            CurrentIntervalSnapToRecord = message;
        }
        else
        {
            CurrentSnapToRecord = message;
        }

        await SnapTo(message, null, CancellationToken.None).ConfigureAwait(false);
    }

}

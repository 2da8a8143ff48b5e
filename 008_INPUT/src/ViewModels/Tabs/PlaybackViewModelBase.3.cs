using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Ffplay;
using INPUT.ViewModels.Nodes;
using INPUT.Views;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    private protected void CancelFrameStep()
    {
        // The sources are copied to a list before cancelling, so the loop does not enumerate the
        // live collection while a cancellation callback might change it.
        foreach (CancellationTokenSource cancellationTokenSource in FrameStepCancellationTokenSources.ToList())
        {
            cancellationTokenSource.Cancel();
        }

        // Besides the per-step tokens, this also cancels the throttled task, so a step started
        // through the throttle manager stops as well.
        ThrottleCancellationManager.Cancel();
    }

    protected virtual void FrameStepAfterImageChanged(Frame newFrame)
    {
        // The seek is made only when the frame has an adjusted time. A frame with only a raw time
        // position does not move the player.
        if (newFrame.AdjustedTimePosition != null)
            VideoPlayerViewModel.Seek(TimeSpan.FromSeconds(newFrame.AdjustedTimePosition.GetValueOrDefault()));
    }

    protected virtual void FrameStepBeforeImageChanged(Frame newFrame)
    {
    }

    protected virtual void FrameStepNoFrameFound()
    {

    }

    /// <summary>
    /// Go-to is disabled for streaming files, where there is no fixed timeline to jump within.
    /// </summary>
    protected bool CanOpenGoTo 
    {
        get
        {
            return !IsCurrentVideoFileStreaming;
        }
    }

    [RelayCommand(CanExecute = nameof(CanOpenGoTo))]
    private protected async Task OpenGoTo()
    {
        CancelFrameStep();

        if (CurrentFileNode is null)
        {
            return;
        }

        Frame? playerTimestamp = await VideoPlayerViewModel.QueryFrame();

        // The label shows which step is busy while the current frame is queried and the dialog is
        // open. It is cleared once the dialog closes.
        VideoPlayerViewModel.VideoStepRunning = "Go To";

        GoTo goTo = new()
        {
            Media = CurrentFileNode.Media,
            Timestamp = playerTimestamp
        };

        bool? result = await ViewModelWindowFactory.ShowAsDialog(goTo);

        VideoPlayerViewModel.VideoStepRunning = null;

        // The seek happens only when the dialog was confirmed and a frame was chosen. A null
        // result counts as not confirmed.
        if (result.GetValueOrDefault() && goTo.Frame is not null)
        {
            await VideoPlayerViewModel.Seek(goTo.Frame.TimeSpan);
        }
    }

    protected virtual void TrackTelemetryPageView(string pageName) { }

    [RelayCommand(CanExecute = nameof(CanOpenGoTo))]
    public virtual async Task SnapToGoTo()
    {
        CancelFrameStep();

        if (CurrentFileNode is null)
            return;

        VideoPlayerViewModel.VideoStepRunning = "Snap To";

        NodeDataTypes outputType = CurrentFileNode.OutputTypes;

        // Video is checked first, so a node that has both video and audio flags uses the video
        // go-to.
        if (outputType.HasFlag(NodeDataTypes.Video))
        {
            await OpenVideoGoTo();
        }
        else if (outputType.HasFlag(NodeDataTypes.Audio))
        {
            await OpenAudioGoTo();
        }

        VideoPlayerViewModel.VideoStepRunning = null;
    }

    [RelayCommand]
    private protected void ClearGoTo()
    {
        CurrentSnapToRecord = null;
    }

    [RelayCommand]
    private protected void ClearStepInterval()
    {
        CurrentIntervalSnapToRecord = null;
    }

    /// <summary>
    /// Interval stepping is disabled for streaming files for the same reason.
    /// </summary>
    protected bool CanSnapIntervalStep
    {
        get
        {
            return !IsCurrentVideoFileStreaming;
        }
    }

    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    private async Task SnapToForwardInterval()
    {
        CancelFrameStep();
        
        if (CurrentFileNode is null || VideoPlayerViewModel is null)
            return;

        VideoPlayerViewModel.VideoStepRunning = "Interval";

        NodeDataTypes outputType = CurrentFileNode.OutputTypes;

        if (outputType.HasFlag(NodeDataTypes.Video))
        {
            await ResumeInterval(async (_, updatedFrame) =>
            {
                await NextFrame(updatedFrame);
                // The callback returns true when the frame has left the interval, which
                // ResumeInterval is given as its signal to stop stepping.
                return !IsFrameInInterval(updatedFrame.GetValueOrDefault());
            });            
        }
        else if (outputType.HasFlag(NodeDataTypes.Audio))
        {
            await ResumeInterval(async (_, updatedFrame) =>
            {
                await Service.Player.NextFrame(Service.AppState, logGoTo: false);
                // Audio files step through the player service with logGoTo false, so each repeated
                // step inside the interval is not logged as a go-to.
                return !IsFrameInInterval(updatedFrame.GetValueOrDefault());
            });
        }

        VideoPlayerViewModel.VideoStepRunning = null;
    }

    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    private protected async Task OpenForwardStepInterval()
    {
        CancelFrameStep();

        if (CurrentFileNode is null)
            return;

        // With no saved interval, the dialog defaults to the whole file, from zero to the player's
        // duration.
        TimeSpan startTime = TimeSpan.Zero;
        TimeSpan endTime = Service.Player.Duration;

        if (CurrentIntervalSnapToRecord is not null)
        {
            startTime = CurrentIntervalSnapToRecord.TargetPlaybackStartTime;
            endTime = CurrentIntervalSnapToRecord.TargetPlaybackEndTime;
        }

        VideoPlayerViewModel.VideoStepRunning = "Interval Step";

        // GetFrame waits for the player's reported frame, so the dialog opens at the current
        // position and not at the start of the file.
        Frame playerTimestamp = await VideoPlayerViewModel.QueryFrame().GetFrame();

        StepInterval stepTimeInterval = new StepInterval(CurrentFileNode.Media)
        {
            Timestamp = playerTimestamp,
            StepBy = StepBy.Forward,
            StartTime = startTime,
            EndTime = endTime
        };

        // The busy label is cleared before the dialog is shown, so it does not stay on screen
        // while the user is choosing the interval.
        VideoPlayerViewModel.VideoStepRunning = null;

        bool? result = await ViewModelWindowFactory.ShowAsDialog(stepTimeInterval);

        // Cancelling the dialog gives false or null, and either missing bound is enough to skip
        // creating a record or stepping.
        if (result.GetValueOrDefault() && 
            stepTimeInterval.StartTime is not null && 
            stepTimeInterval.EndTime is not null)
        {
            SnapToMessage createMessage = new SnapToMessage()
            {
                UuId = Guid.NewGuid(),
                AutoSkip = false,
                ImageBrush = null,
                Title = "",
                Notes = "",
                Snap = SnapTypes.Forward,
                RunTime = TimeSpan.Zero,
                SourceStartTime = Service.Player.CurrentTime,
                TargetPlaybackStartTime = stepTimeInterval.StartTime.Value,
                TargetPlaybackEndTime = stepTimeInterval.EndTime.Value,
                VideoPath = CurrentFileNode.MediaPath,
                PlaybackFrameRate = CurrentFileNode.PlaybackFrameRate,
                SourceSpeed = CurrentFileNode.VideoFrameRate,
                Amount = SnapTo.Frame,
                Interval = true,
                Caption=string.Empty,
                Source = new CodedSegment(CurrentFileNode.Media)
                {
                    PreferredStartTime = Service.Player.CurrentTime
                },
                CodedSegment = new CodedSegment(CurrentFileNode.Media)
                {
                    PreferredStartTime = stepTimeInterval.StartTime.Value,
                    PreferredEndTime = stepTimeInterval.EndTime.Value
                }
            };

            SnapToMessage message = createMessage;

            // The record is stored before stepping starts, so the next time the dialog opens it is
            // prefilled with this start and end instead of zero and the full duration.
            CurrentIntervalSnapToRecord = message;

            await ResumeInterval(async (_, updatedFrame) =>
            {
                await NextFrame(updatedFrame);
                return !IsFrameInInterval(updatedFrame.GetValueOrDefault());
            });
        }
    }

    protected bool CanOpenIntervalStep
    {
        get
        {
            return !IsCurrentVideoFileStreaming;
        }
    }

    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    private protected async Task OpenBackwardStepInterval()
    {
        CancelFrameStep();
        
        if (CurrentFileNode is null)
            return;

        TimeSpan startTime = TimeSpan.Zero;
        TimeSpan endTime = Service.Player.Duration;

        if (CurrentIntervalSnapToRecord is not null)
        {
            startTime = CurrentIntervalSnapToRecord.TargetPlaybackStartTime;
            endTime = CurrentIntervalSnapToRecord.TargetPlaybackEndTime;
        }

        VideoPlayerViewModel.VideoStepRunning = "Interval Step";

        Frame playerTimestamp = await VideoPlayerViewModel.QueryFrame().GetFrame();

        StepInterval stepTimeInterval = new StepInterval(CurrentFileNode.Media)
        {
            Timestamp = playerTimestamp,
            StepBy = StepBy.Backward,
            StartTime = startTime,
            EndTime = endTime
        };

        VideoPlayerViewModel.VideoStepRunning = null;

        bool? result = await ViewModelWindowFactory.ShowAsDialog(stepTimeInterval);

        if (result.GetValueOrDefault() && 
            stepTimeInterval.StartTime is not null && 
            stepTimeInterval.EndTime is not null)
        {
            SnapToMessage createMessage = new SnapToMessage()
            {
                UuId = Guid.NewGuid(),
                AutoSkip = false,
                ImageBrush = null,
                Title = "",
                Notes = "",
                Snap = SnapTypes.Backward,
                RunTime = TimeSpan.Zero,
                SourceStartTime = Service.Player.CurrentTime,
                TargetPlaybackStartTime = stepTimeInterval.StartTime.Value,
                TargetPlaybackEndTime = stepTimeInterval.EndTime.Value,
                VideoPath = CurrentFileNode.MediaPath,
                PlaybackFrameRate = CurrentFileNode.PlaybackFrameRate,
                SourceSpeed = CurrentFileNode.VideoFrameRate,
                Amount = SnapTo.Frame,
                Interval = true,
                Source = new CodedSegment(CurrentFileNode.Media)
                {
                    PreferredStartTime = Service.Player.CurrentTime
                },
                CodedSegment = new CodedSegment(CurrentFileNode.Media)
                {
                    PreferredStartTime = stepTimeInterval.StartTime.Value,
                    PreferredEndTime = stepTimeInterval.EndTime.Value
                }
            };

            SnapToMessage message = createMessage;

            CurrentIntervalSnapToRecord = message;

            await ResumeInterval(async (_, updatedFrame) =>
            {
                await PreviousFrame(updatedFrame);
                return !IsFrameInInterval(updatedFrame.GetValueOrDefault());
            });
        }
    }

    [RelayCommand(CanExecute = nameof(CanStepFrame))] 
    private async Task NextFrame(bool? fromHotKey)
    {
        CancelFrameStep();

        // Each step registers its own token source, so the next CancelFrameStep call can cancel
        // it.
        CancellationTokenSource source = new CancellationTokenSource();
        FrameStepCancellationTokenSources.Add(source);

        await ThrottleCancellationManager.RunCancelableTaskAsync(async (token) =>
        {
            VideoPlayerViewModel.VideoStepRunning = "Frame";
            if (!CurrentFileHasVideoStreams)
            {
                await VideoPlayerViewModel.NextVideoFrame(Service.AppState).ConfigureAwait(true);
            }
            else if (!(CurrentFrame.Index <= 0))
            {
                await PreviousFrameImplementation(token).ConfigureAwait(true);
            }

            VideoPlayerViewModel.VideoStepRunning = null;
        });
    }
    protected bool CanStepPrevious()
    {
        NodeDataTypes? audioOrVideo = CurrentFileNode?.OutputTypes;
        // Stepping back is allowed only when a frame comes before the current one, the file has
        // video streams and the file is not audio only. With no file node loaded, the audio check
        // passes.
        return !(audioOrVideo.HasValue && audioOrVideo.GetValueOrDefault() == NodeDataTypes.Audio)
            && CurrentFrame.Index > 0 && CurrentFileHasVideoStreams;
    }

    private async Task PreviousFrameImplementation(CancellationToken token)
    {
        using PlayingValueScope scope = new(VideoPlayerViewModel.IsPlaying, value => VideoPlayerViewModel.IsPlaying = value);

        // The continuation runs after PreviousFrame finishes, reads the new player position, loads
        // the frame before it and seeks to its adjusted time. If there is no adjusted time it uses
        // the raw time, and zero if neither is known.
        await PreviousFrame().ContinueWith(async _ =>
        {
            VideoPlayerViewModel.VideoStepRunning = "Frame";
            if (CurrentFileNode is not null)
            {
                Frame? playerTimestamp = await VideoPlayerViewModel.QueryFrame();
                Frame? previous = await LoadFrame(playerTimestamp, CurrentFileNode, token, previousFrame: true);

                if (previous is not null)
                {
                    // For example, a frame with no AdjustedTimePosition and a TimePosition of
                    // 12.04 seeks to 12.04 seconds.
                    await VideoPlayerViewModel.Seek(TimeSpan.FromSeconds(previous.AdjustedTimePosition ?? previous.TimePosition ?? 0));
                }
            }

            VideoPlayerViewModel.VideoStepRunning = null;
        });
    }

    private bool CanTogglePause()
    {
        NodeDataTypes? audioOrVideo = CurrentFileNode?.OutputTypes;
        // With no file node, HasValue is false and the command stays enabled. Only a node whose
        // output type equals Audio alone turns it off, so a node that has both audio and video
        // flags stays enabled.
        return !audioOrVideo.HasValue || !(audioOrVideo.GetValueOrDefault() == NodeDataTypes.Audio);
    }

    /// <summary>
    /// This hook completes with true unless a derived class overrides it.
    /// </summary>
    protected virtual Task<bool> OnBeforeResume()
    {
        return Task.FromResult(true);
    }

    protected bool CanRewind
    {
        get
        {
            return !IsCurrentVideoFileStreaming;
        }
    }

    /// <summary>
    /// Concurrent runs are allowed, so repeated presses can overlap. Each press first cancels any
    /// frame step in progress.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRewind), AllowConcurrentExecutions = true)]
    private async Task Rewind()
    {
        CancelFrameStep();
        
        if (CurrentFileNode is null)
            return;

        AppMessage appMessage = new()
        {
            EventRaised = DateTime.Now,
            AppAction = "Rewind",
            FilePath = CurrentFileNode.MediaPath,
        };

        Messenger.Send(appMessage);

        using LoopingValueScope scope = new(VideoPlayerViewModel.IsLooping, value => VideoPlayerViewModel.IsLooping = value);

        VideoPlayerViewModel.VideoStepRunning = "Back";
        // The separate audio player is stopped before the main player rewinds, so audio does not
        // keep playing from the old position.
        Service.AudioPlayer.Stop();
        await Service.Player.Rewind().ConfigureAwait(true);
        VideoPlayerViewModel.VideoStepRunning = null;
    }

    private bool CanFastForward()
    {
        NodeDataTypes? audioOrVideo = CurrentFileNode?.OutputTypes;
        return !audioOrVideo.HasValue || !(audioOrVideo.GetValueOrDefault() == NodeDataTypes.Audio);
    }

    [RelayCommand(CanExecute = nameof(CanFastForward))]
    private async Task OnFastForward()
    {
        CancelFrameStep();
        
        using PlayingValueScope scope = new(VideoPlayerViewModel.IsPlaying, value => VideoPlayerViewModel.IsPlaying = value);

        VideoPlayerViewModel.VideoStepRunning = "Forward";
        await VideoPlayerViewModel.FastForward();
        VideoPlayerViewModel.VideoStepRunning = null;

        // The fast-forward action is reported only after FastForward completes, using the player's
        // path rather than the file node.
        AppMessage appMessage = new()
        {
            EventRaised = DateTime.Now,
            AppAction = "FastForwardButton",
            FilePath = VideoPlayerViewModel.Path,
        };

        Messenger.Send(appMessage);
    }
}

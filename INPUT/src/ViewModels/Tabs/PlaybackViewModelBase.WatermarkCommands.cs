using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using IInputResults = INPUT.Services.IInputResults;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Shared playback foundation — media loading, timeline/seek, step/rewind/fast-forward,
/// frame stepping, playback-speed, pause/resume, and skip-file logic.
/// </summary>
public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasMetadataWarning))]
    public partial FfmpegMetadataViewModel? MetadataViewModel { get; set; }

    [ObservableProperty]
    public partial bool MetaDataOnlyFile { get; set; } = false;

    // Fires on every CurrentFile change — routes through the virtual core so
    // concrete subclasses can specialise the wiring, then refreshes CanExecute.
    partial void OnCurrentFileChanged(VideoFileInfo value)
    {
        // The core hook runs before the can-execute refresh, so command state is computed after
        // any changes the hook makes.
        OnCurrentFileChangedCore(value);
        DispatchPlaybackCanExecuteChangedCommands();
    }

    /// <summary>
    /// While changing, CurrentFileNode still holds the old node, so the core hook gets the incoming
    /// node first and the outgoing one second.
    /// </summary>
    partial void OnCurrentFileNodeChanging(BaseInputNode? value)
        => OnCurrentFileNodeChangingCore(value, CurrentFileNode);

    partial void OnCurrentFileNodeChanged(BaseInputNode? value)
    {
        // By now CurrentFileNode already equals value, so both arguments name the new node. Only
        // the Changing hook sees the old one.
        OnCurrentFileNodeChangedCore(value, CurrentFileNode);
        DispatchPlaybackCanExecuteChangedCommands();
    }

    [RelayCommand(CanExecute = nameof(CanOpenGoTo))]
    public async Task OpenGoTo()
    {
        // Playback is paused before the dialog opens, even when an existing window is only brought
        // forward below.
        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));

        var dialog = new GoToTimeViewModel(CurrentFileNode!.InputFile);
        // Only one go-to window is open at a time. The dialog view model made above is dropped
        // when one already exists.
        if (Application.Current.Windows.OfType<GoToTimeWindow>().FirstOrDefault() is { } existingWindow)
        {
            existingWindow.Activate();
            return;
        }

        var win = new GoToTimeWindow
        {
            DataContext = dialog
        };

        dialog.PropertyChangedAsObservable().ObserveOn(UiDispatcher.Instance).Subscribe(f =>
        {
            // Only a change of IsPeaceful to true acts. Other property changes and a false value
            // are ignored, and the window is closed before the time is read.
            if (f.PropertyName == nameof(GoToTimeViewModel.IsPeaceful))
            {
                if (!dialog.IsPeaceful)
                {
                    return;
                }

                WindowHelpers.TryCloseWindow(win);
                var gotVal = dialog.GetTimeSpan();
                if (!gotVal.HasValue || CurrentFileNode is null)
                {
                    return;
                }

                Debug.Assert(WatermarkPropertyViewModel != null, nameof(WatermarkPropertyViewModel) + " != null");
                // Seeks in seconds, clamped to 0 through the media duration. With a 60 s duration,
                // 90 s seeks to 60 and -5 s seeks to 0.
                _ = VideoPlayerViewModel.SeekToSecond(Math.Max(0, Math.Min(gotVal.Value.TotalSeconds, WatermarkPropertyViewModel.MediaDuration.TotalSeconds)));
            }
        });

        WindowHelpers.ScaleToDpi(win);
        WindowHelpers.EnforceWindowBounds(win);

        win.Show();
    }

    [RelayCommand(CanExecute = nameof(CanOpenGoTo))]
    public async Task SnapToGoTo()
    {
        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));

        var dialog = new GoToTimeViewModel(CurrentFileNode!.InputFile)
        {
            IsJumpTo = true
        };

        if (Application.Current.Windows.OfType<GoToTimeWindow>().FirstOrDefault() is { } existingWindow)
        {
            existingWindow.Activate();
            return;
        }

        var win = new GoToTimeWindow
        {
            DataContext = dialog
        };

        dialog.PropertyChangedAsObservable().ObserveOn(UiDispatcher.Instance).Subscribe(f =>
        {
            if (f.PropertyName == nameof(GoToTimeViewModel.IsPeaceful))
            {
                if (!dialog.IsPeaceful)
                {
                    return;
                }

                WindowHelpers.TryCloseWindow(win);
                var gotVal = dialog.GetTimeSpan();
                if (!gotVal.HasValue || CurrentFileNode is null)
                {
                    return;
                }

                Debug.Assert(WatermarkPropertyViewModel != null, nameof(WatermarkPropertyViewModel) + " != null");
                // Same clamp as OpenGoTo but in milliseconds through SeekTo. With a 60 s duration,
                // 90 s becomes 60000.
                _ = VideoPlayerViewModel.SeekTo(Math.Max(0, Math.Min(gotVal.Value.TotalMilliseconds, WatermarkPropertyViewModel.MediaDuration.TotalMilliseconds)));
            }
        });

        WindowHelpers.ScaleToDpi(win);
        WindowHelpers.EnforceWindowBounds(win);

        win.Show();
    }

    [RelayCommand]
    public void ClearGoTo()
    {
        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        WatermarkPropertyViewModel.GoToTimeInput = null;
    }

    [RelayCommand]
    public async Task OpenStepInterval()
    {
        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));

        var dialog = new GoToTimeViewModel(CurrentFileNode!.InputFile);
        if (Application.Current.Windows.OfType<StepIntervalDialog>().FirstOrDefault() is { } existingWindow)
        {
            existingWindow.Activate();
            return;
        }

        var win = new StepIntervalDialog
        {
            DataContext = dialog
        };

        dialog.PropertyChangedAsObservable().ObserveOn(UiDispatcher.Instance).Subscribe(f =>
        {
            if (f.PropertyName == nameof(GoToTimeViewModel.IsPeaceful))
            {
                if (!dialog.IsPeaceful)
                {
                    return;
                }

                WindowHelpers.TryCloseWindow(win);

                Debug.Assert(WatermarkPropertyViewModel != null, nameof(WatermarkPropertyViewModel) + " != null");
                // A time span from the dialog wins. Otherwise the number is taken as seconds, so
                // 2.5 gives a 2.5 s interval.
                WatermarkPropertyViewModel.SkipFrameInterval =
                    dialog.SkipIntervalTimeSpan ?? TimeSpan.FromSeconds(dialog.SkipIntervalDouble);
            }
        });

        WindowHelpers.ScaleToDpi(win);
        WindowHelpers.EnforceWindowBounds(win);

        win.Show();
    }

    [RelayCommand]
    public void ClearStepInterval()
    {
        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        // A zero interval makes the interval commands step a single frame instead.
        WatermarkPropertyViewModel.SkipFrameInterval = TimeSpan.Zero;
    }

    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    public async Task SnapToInterval()
    {
        VideoPlayerViewModel.PlaybackSpeed = 1;
        await VideoPlayerViewModel.PauseAsync(true);

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        // Zero means no interval is set, so this falls back to one frame forward.
        if (WatermarkPropertyViewModel.SkipFrameInterval == TimeSpan.Zero)
        {
            await VideoPlayerViewModel.NextFrameAsync(true);
            WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts;

            return;
        }

        await SnapToForwardInterval();
    }

    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    public async Task SnapToForwardInterval()
    {
        VideoPlayerViewModel.PlaybackSpeed = 1;
        await VideoPlayerViewModel.PauseAsync(true);

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        var interval = WatermarkPropertyViewModel.SkipFrameInterval;

        if (interval == TimeSpan.Zero)
        {
            await VideoPlayerViewModel.NextFrameAsync(true);
            WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts;

            return;
        }

        Debug.Assert(CurrentFile is not null);
        await VideoPlayerViewModel.SkipFrameInterval(interval);

        // The position written back is bounded by the file duration for a forward skip. The
        // backward commands pass zero as the bound.
        WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts.LimitTimeSpan(CurrentFile.Duration);
    }

    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    public async Task SnapToBackwardInterval()
    {
        // Speed is reset even when there is no watermark view model. Unlike the forward command,
        // the pause happens only after that check.
        VideoPlayerViewModel.PlaybackSpeed = 1;

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        await VideoPlayerViewModel.PauseAsync(true);

        var interval = WatermarkPropertyViewModel.SkipFrameInterval;

        if (interval == TimeSpan.Zero)
        {
            await VideoPlayerViewModel.PreviousFrameAsync(true);
            WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts;

            return;
        }

        await VideoPlayerViewModel.SkipFrameInterval(-interval);

        WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts.LimitTimeSpan(TimeSpan.Zero);
    }

    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    public async Task OpenForwardStepInterval()
    {
        VideoPlayerViewModel.PlaybackSpeed = 1;
        await VideoPlayerViewModel.PauseAsync(true);

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        var interval = WatermarkPropertyViewModel.SkipFrameInterval;

        if (interval == TimeSpan.Zero)
        {
            await VideoPlayerViewModel.NextFrameAsync(true);
            WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts;

            return;
        }

        Debug.Assert(CurrentFile is not null);
        await VideoPlayerViewModel.SkipFrameInterval(interval);

        WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts.LimitTimeSpan(CurrentFile.Duration);
    }

    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    public async Task OpenBackwardStepInterval()
    {
        VideoPlayerViewModel.PlaybackSpeed = 1;

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        await VideoPlayerViewModel.PauseAsync(true);

        var interval = WatermarkPropertyViewModel.SkipFrameInterval;

        if (interval == TimeSpan.Zero)
        {
            await VideoPlayerViewModel.PreviousFrameAsync(true);
            WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts;

            return;
        }

        await VideoPlayerViewModel.SkipFrameInterval(-interval);

        WatermarkPropertyViewModel.CurrentPosition = VideoPlayerViewModel.Cts.LimitTimeSpan(TimeSpan.Zero);
    }

    [RelayCommand(CanExecute = nameof(CanStepFrame))]
    public async Task NextFrame(bool? _)
    {
        VideoPlayerViewModel.PlaybackSpeed = 1;

        // Task.Run starts the pause on a thread-pool thread, so its synchronous part does not run
        // on the caller's thread.
        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));

        // Use the player's native next-frame mechanism, which continues seamlessly
        // into the next file at the end of the current one.
        await VideoPlayerViewModel.NextFrameAsync();

        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        var fps = GetPlaybackFps(MetadataViewModel?.MetadataCache, VideoPlayerViewModel.VideoStreamIndex);

        // Update only the visual watermark. Do NOT write to CurrentPosition here — the
        // playback work loop owns that property. Writing it from the UI thread races the
        // background loop's own writes and produces backwards seekbar jumps.
        WatermarkPropertyViewModel.CurrentWatermarkPosition =
            VideoPlayerViewModel.Cts.LimitTimeSpan(WatermarkPropertyViewModel.MediaDuration)
                                                  .ToVideoStringFrameCount(fps);
    }

    [RelayCommand(CanExecute = nameof(CanStepPrevious))]
    public async Task PreviousFrame(bool? _)
    {
        // Unlike NextFrame, a missing watermark view model stops this before any speed change,
        // pause or step.
        if (WatermarkPropertyViewModel == null)
        {
            return;
        }

        VideoPlayerViewModel.PlaybackSpeed = 1;

        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));

        // Use the player's native previous-frame mechanism, which steps back into the
        // prior file when at the start of the current one.
        await VideoPlayerViewModel.PreviousFrameAsync();

        var fps = GetPlaybackFps(MetadataViewModel?.MetadataCache, VideoPlayerViewModel.VideoStreamIndex);

        // Update only the visual watermark, like NextFrame does. CurrentPosition is the work
        // loop's source of truth and must not be written from the UI thread.
        WatermarkPropertyViewModel.CurrentWatermarkPosition =
            VideoPlayerViewModel.Cts.LimitTimeSpan(WatermarkPropertyViewModel.MediaDuration)
                                                  .ToVideoStringFrameCount(fps);
    }

    [RelayCommand(CanExecute = nameof(CanTogglePause))]
    public async Task TogglePause(bool? _)
    {
        var isPaused = VideoPlayerViewModel.PlaybackSpeed == 0 || VideoPlayerViewModel.IsPlaying == false;
        // The check uses the state read just above. PausedManually is then set from it before the
        // try, so it changes even if the call below throws.
        if (PausedManually && isPaused)
        {
            return;
        }
        PausedManually = isPaused == false;

        try
        {
            if (isPaused)
            {
                // A node showing its record header is not resumed, although PausedManually has
                // already been updated.
                if (CurrentFileNode?.ShowRecordHeader == true)
                {
                    return;
                }

                // A speed under 1, including 0, is reset first so play does not start at that
                // speed.
                if (VideoPlayerViewModel.PlaybackSpeed < 1)
                {
                    VideoPlayerViewModel.ResetPlaybackSpeed();
                }

                await VideoPlayerViewModel.PlayAsync();
            }
            else
            {
                await VideoPlayerViewModel.PauseAsync(true);
            }
        }
        catch (MediaOutOfRangeException ex)
        {
            // Both handled failures log and show the same message. Any other exception leaves this
            // method.
            _logger.LogError(ex, "Message: {Message}", ex.Message);
            WindowHelpers.ShowErrorMessage($"Playback is out of range. Try rewinding slightly and then unpausing playback.\r\n({ex.Message})");
            return;
        }
        catch (Exception ex) when (ex is SWIG.ExceptionException || ex.InnerException is SWIG.ExceptionException)
        {
            _logger.LogError(ex, "Unhandled Exception. Message: {Message}", ex.Message);
            WindowHelpers.ShowErrorMessage($"Playback is out of range. Try rewinding slightly and then unpausing playback.\r\n({ex.Message})");
        }
    }

    /// <summary>
    /// Concurrent runs are allowed, so a repeated rewind press starts while an earlier one is still
    /// running.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRewind), AllowConcurrentExecutions = true)]
    public async Task Rewind() => await VideoPlayerViewModel.Rewind(VideoWindowModel.SkipFrameSeconds);

    [RelayCommand(CanExecute = nameof(CanFastForward))]
    public async Task OnFastForward() => await VideoPlayerViewModel.FastForward(VideoWindowModel.SkipFrameSeconds);

    [RelayCommand(CanExecute = nameof(CanSlowDown))]
    public async Task OnSlowDown() { await VideoPlayerViewModel.SlowDown(); }

    [RelayCommand(CanExecute = nameof(CanSkipFile))]
    public async Task SkipToPreviousFile()
    {
        if (await CanStepPreviousFile() == false)
        {
            return;
        }

        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));
        var file = VideoPlayerViewModel.CurrentFile;

        // No file, or a file without a start date, takes the plain skip.
        if (file is null || file.StartDate == DateTime.MinValue)
        {
            await VideoPlayerViewModel.SkipFile().ConfigureAwait(false);
        }
        else
        {
            var next = _inputResults.GetPreviousFileOrNull(file);
            // Neighbouring files within 5 s of each other in length get a whole-file skip. For
            // example, 600 s and 603 s qualify, but 600 s and 610 s do not.
            if (next is not null && Math.Abs((file.Duration - next.Duration).TotalSeconds) <= 5)
            {
                await VideoPlayerViewModel.SkipFile(direction: -1).ConfigureAwait(false);
            }
            else
            {
                // Otherwise the skip is three times SkipFrameSeconds, negated for backward, so 10
                // s gives -30.
                await VideoPlayerViewModel.SkipFile(-VideoWindowModel.SkipFrameSeconds * 3).ConfigureAwait(false);
            }
        }
    }

    [RelayCommand(CanExecute = nameof(CanSkipFile))]
    public async Task SkipToNextFile()
    {
        if (await CanStepNextFile() == false)
        {
            return;
        }

        await Task.Run(() => VideoPlayerViewModel.PauseAsync(true));
        var file = VideoPlayerViewModel.CurrentFile;

        if (file is null || file.StartDate == DateTime.MinValue)
        {
            await VideoPlayerViewModel.SkipFile().ConfigureAwait(false);
        }
        else
        {
            var next = _inputResults.GetNextFileOrNull(file);
            if (next is not null && Math.Abs((file.Duration - next.Duration).TotalSeconds) <= 5)
            {
                await VideoPlayerViewModel.SkipFile().ConfigureAwait(false);
            }
            else
            {
                // Forward counterpart: 10 s gives 30.
                await VideoPlayerViewModel.SkipFile(VideoWindowModel.SkipFrameSeconds * 3).ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Frame rate order is the node's own rate, then the stream's metadata rate, then 25. A node
    /// and stream with no rate give 25 fps.
    /// </summary>
    private double GetPlaybackFps(FfmpegMetadata metadata, int stream)
        => CurrentFileNode?.InputFrameRate ?? metadata.Streams[stream].FramesPerSecond ?? 25d;

    private void DecreasePlaybackSpeed() => VideoPlayerViewModel.DecreasePlaybackSpeed();

    /// <summary>
    /// Key handlers pass true for the bool argument, which the commands ignore.
    /// </summary>
    private Task TogglePauseFromKey() => TogglePause(true);

    private Task PreviousFrameFromKey() => PreviousFrame(true);

    private Task NextFrameFromKey() => NextFrame(true);
}

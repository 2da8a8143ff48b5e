/*
 * Defines the playback tab's stepping and seeking commands: frame steps, interval snaps, go-to,
 * rewind, fast forward and pause toggling. These are exposed as toolkit-generated relay commands.
 * Most commands first call CancelFrameStep, so any frame step or throttled work already running is
 * cancelled before new navigation starts. They then return early when no file node is loaded, or
 * delegate to shared step, dialog or playback helpers. The go-to, interval and rewind commands are
 * disabled while the current video is streaming, while the frame, pause and fast-forward commands
 * check whether the node outputs audio.
 */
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
        // Walks a snapshot of the sources, because Cancel runs registered callbacks synchronously
        // and the loop should not depend on the live collection staying unchanged meanwhile.
        foreach (CancellationTokenSource cancellationTokenSource in FrameStepCancellationTokenSources.ToList())
        {
            cancellationTokenSource.Cancel();
        }

        ThrottleCancellationManager.Cancel();
    }

    /// <summary>
    /// Default reaction after a step changes the image: seeks the player to the frame's adjusted
    /// time when it has one. The seek task is discarded, so this returns before the seek completes.
    /// </summary>
    protected virtual void FrameStepAfterImageChanged(Frame newFrame)
    {
        if (newFrame.AdjustedTimePosition != null)
            _ = VideoPlayerViewModel.SeekToPosition(newFrame.AdjustedTimePosition.GetValueOrDefault());
    }

    /// <summary>
    /// Empty hooks that derived tabs can override; the base class does nothing before an image
    /// change or when no frame is found.
    /// </summary>
    protected virtual void FrameStepBeforeImageChanged(Frame newFrame)
    {
    }

    protected virtual void FrameStepNoFrameFound()
    {

    }

    /// <summary>
    /// Disabled while the current video is streaming; CanSnapIntervalStep, CanOpenIntervalStep and
    /// CanRewind apply the same rule.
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

        await ShowGoToDialogAsync();
    }

    protected virtual void TrackTelemetryPageView(string pageName) { }

    /// <summary>
    /// Steps forward through StepForwardAsync instead of opening a dialog, and does nothing without
    /// a file node.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanOpenGoTo))]
    public virtual async Task SnapToGoTo()
    {
        CancelFrameStep();

        if (CurrentFileNode is null)
            return;

        await StepForwardAsync();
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
        
        // Unlike the other interval commands, this one also requires the player view model.
        if (CurrentFileNode is null || VideoPlayerViewModel is null)
            return;

        await StepIntervalAsync();
    }

    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    private protected async Task OpenForwardStepInterval()
    {
        CancelFrameStep();

        if (CurrentFileNode is null)
            return;

        await ShowStepIntervalDialogAsync();
    }

    protected bool CanOpenIntervalStep
    {
        get
        {
            return !IsCurrentVideoFileStreaming;
        }
    }

    /// <summary>
    /// Opens the same dialog as the forward variant, and no direction is passed to it.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanOpenIntervalStep))]
    private protected async Task OpenBackwardStepInterval()
    {
        CancelFrameStep();
        
        if (CurrentFileNode is null)
            return;

        await ShowStepIntervalDialogAsync();
    }

    [RelayCommand(CanExecute = nameof(CanStepFrame))] 
    private async Task NextFrame(bool? fromHotKey)
    {
        CancelFrameStep();

        await StepFrame(true, fromHotKey);
    }
    /// <summary>
    /// Enabled only when the node's output type is not exactly Audio, the current frame index is
    /// above 0 and the file has video streams. With no node loaded, the type test passes and the
    /// frame and stream checks decide. For example, index 0 gives false.
    /// </summary>
    protected bool CanStepPrevious()
    {
        NodeDataTypes? audioOrVideo = CurrentFileNode?.OutputTypes;
        return !(audioOrVideo.HasValue && audioOrVideo.GetValueOrDefault() == NodeDataTypes.Audio)
            && CurrentFrame.Index > 0 && CurrentFileHasVideoStreams;
    }

    private bool CanTogglePause()
    {
        NodeDataTypes? audioOrVideo = CurrentFileNode?.OutputTypes;
        // True when no node is loaded or its output type is anything other than Audio;
        // CanFastForward uses the same test.
        return !audioOrVideo.HasValue || !(audioOrVideo.GetValueOrDefault() == NodeDataTypes.Audio);
    }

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
    /// AllowConcurrentExecutions keeps Rewind executable while an earlier invocation is still
    /// awaiting, whereas the other async commands here stay disabled until theirs completes.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRewind), AllowConcurrentExecutions = true)]
    private async Task Rewind()
    {
        CancelFrameStep();
        
        if (CurrentFileNode is null)
            return;

        await ToggleFastRewind();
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
        
        await StepDataAsync();
    }
    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    private async Task SnapToInterval()
    {
        CancelFrameStep();

        await SnapToCurrentIntervalAsync();
    }

    [RelayCommand(CanExecute = nameof(CanSnapIntervalStep))]
    private async Task SnapToBackwardInterval()
    {
        CancelFrameStep();

        // The remembered interval is sent with its sign turned, so its step direction is reversed.
        if (CurrentIntervalSnapToRecord is { } record)
            await OnSnapToMessage(record with { Value = record.Value.StartsWith('-') ? record.Value[1..] : $"-{record.Value}" });
    }

    private Task OpenStepInterval() => ShowStepIntervalDialogAsync();

    [RelayCommand(CanExecute = nameof(CanStepPrevious))]
    private async Task PreviousFrame(bool? fromHotKey)
    {
        CancelFrameStep();

        await StepFrame(false, fromHotKey);
    }

    /// <summary>
    /// These wrappers call StepFrame directly, without cancelling a pending step first.
    /// </summary>
    private Task StepBackward() => StepFrame(false);

    private Task StepForward() => StepFrame(true);

    /// <summary>
    /// Pause is true only when resume is not true and the player is not paused. With resume null or
    /// false, a playing player gets pause true and a paused one gets false; resume true always
    /// passes false.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanTogglePause))]
    private Task TogglePause(bool? resume = null)
        => TogglePlaybackAsync(CurrentFrame, pause: resume is not true && !VideoPlayerViewModel.IsPaused);
}

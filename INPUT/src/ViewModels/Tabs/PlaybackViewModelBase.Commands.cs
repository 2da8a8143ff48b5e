using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;

namespace INPUT.ViewModels.Tabs;

public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress {
  #region Commands

  private async Task StepFrameAsync() {
    if(IsFileBeingInterrogated || CurrentIntervalSnapToRecord is null)
      return;

    // Any "Maximum" text is removed from the interval value before it is sent, so this path always
    // steps by the plain value.
    var message = new SnapToMessage(CurrentIntervalSnapToRecord.Value.Contains("Maximum", StringComparison.Ordinal) ? CurrentIntervalSnapToRecord.Value.Replace("Maximum", string.Empty, StringComparison.Ordinal) : CurrentIntervalSnapToRecord.Value, CurrentIntervalSnapToRecord.MessageType);
    await OnSnapToMessage(message);
  }

  private async Task StepForwardAsync() {
    // When no time mark is remembered, the Go To dialog opens so one can be set.
    if(CurrentSnapToRecord is null) {
      await OpenGoTo();
      return;
    }

    await OnSnapToMessage(CurrentSnapToRecord);
  }

  private async Task StepIntervalAsync() {
    if(CurrentIntervalSnapToRecord is null) {
      await OpenStepInterval();
      return;
    }

    await OnSnapToMessage(CurrentIntervalSnapToRecord);
  }

  /// <summary>
  ///   Steps exactly one frame forward, but never pauses or resumes playback state.
  /// </summary>
  /// <param name="token">Cancellation token</param>
  /// <returns>An awaitable task</returns>
  public async Task FrameStepAsync(CancellationToken token) {
    var currentFrame = CurrentFrame;
    if(currentFrame.Equals(Lib.Models.Framing.Frame.Empty))
      return;

    PlaybackDirection = PlaybackDirection.Forward;
    var index = CurrentFile?.Index;
    if(index is null)
      return;

    // The step is abandoned after 15 seconds even if the caller's token never fires.
    using var playbackCancellationManager = new CancellationTokenSource(TimeSpan.FromSeconds(FrameStepTimeoutSeconds));
    using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, playbackCancellationManager.Token);
    try {
      // Registered so the step can be cancelled from outside while it is in flight; the finally
      // block always removes it, even on cancel or error.
      FrameStepCancellationTokenSources.Add(linkedTokenSource);
      var frame = await FrameStepper.StepAsync(currentFrame, FrameStep.Forward, linkedTokenSource.Token).ConfigureAwait(false);
      if(frame is null) {
        FrameStepNoFrameFound();
        return;
      }

      var nextFrame = frame.GetFrame();
      // Snaps the stepped frame to the nearest indexed frame when the index has one, or else keeps
      // the stepped frame.
      var nearestFrame = index.GetNearestFrame(nextFrame);
      if(nearestFrame is not null)
        nextFrame = nearestFrame;

      FrameStepBeforeImageChanged(nextFrame);
      await DisplayFrameImageAsync(frame, nextFrame, linkedTokenSource.Token).ConfigureAwait(false);
      FrameStepAfterImageChanged(nextFrame);
    } finally {
      FrameStepCancellationTokenSources.Remove(linkedTokenSource);
    }
  }

  /// <summary>
  ///   Throttles execution of a supplied cancellable asynchronous action, cancelling any in-flight operation when a new
  ///   request arrives, and enforces a minimum delay between executions. This prevents "Wait" overlays caused by rapid repeated
  ///   scroll inputs.
  /// </summary>
  /// <param name="action">Cancellable asynchronous action to execute.</param>
  /// <returns>An awaitable task.</returns>
  public async Task ThrottleAsync(Func<CancellationToken, Task> action) {
    // Skips the request whenever a queued seek value of zero or more is present; only a negative
    // value lets the step run. CompareExchange with equal values is used as an atomic read of the
    // double.
    if(Interlocked.CompareExchange(ref _QueuedSeek, 0d, 0d) >= 0d)
      return;

    BackwardsPlaybackCancellationManager.Cancel();
    var token = ThrottleCancellationManager.GetNextToken();
    try {
      // Only one action runs at a time; waiting callers give up when a newer request cancels their
      // token.
      await _FrameStepping.WaitAsync(token).ConfigureAwait(false);
      try {
        await Task.Run(() => action(token), token).ConfigureAwait(false);
      } finally {
        _FrameStepping.Release();
      }
    } catch(OperationCanceledException) {
      // Silently handled so that the application doesn't freeze in rapid succession when scrolling
    }
  }

  #endregion
}

/*
 * Handles frame-by-frame navigation and the dialogs that jump or step through playback. Each
 * dialog opener returns at once while the file is being interrogated; otherwise it records a
 * telemetry page view, pauses the player, builds a dialog view model and sends it on the messenger
 * under this tab's MessengerId. Forward stepping pauses and hands the step to ThrottleAsync.
 * Backward stepping asks FrameStepper for the previous frame, aligns it to the file index and
 * wraps the image update in before and after hooks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Indexing;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Models;
using INPUT.Services;
using INPUT.Views.Dialogs;
using INPUT.Views.Mapping;
using Microsoft.Win32;
using OpenCvSharp;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using static INPUT.Constants.ProjectMapProperties;
using static INPUT.Constants.ProjectMapConstants;
using static INPUT.Constants.SettingsConstants;
using INPUT.ViewModels.Evidence;
using INPUT.Interfaces;

namespace INPUT.ViewModels.Tabs;

// ReSharper disable once InconsistentNaming
public abstract partial class PlaybackViewModelBase : ObservableRecipient, IHandleKeyPress
{
    private async Task ShowSnapToDialogAsync()
    {
        if (IsFileBeingInterrogated)
            return;

        TrackTelemetryPageView(Constants.TelemetryPages.SnapToDialog);

        await VideoPlayerViewModel.Pause().ConfigureAwait(false);

        // When the interval record's value contains DefaultDatetimeMessage, that text is removed
        // with ordinal matching before it seeds the dialog, so a value made of that text alone
        // becomes an empty string. With no record, the dialog starts empty in Frame mode.
        var message = CurrentIntervalSnapToRecord is not null
                          ? new SnapToMessage(
                              Value: CurrentIntervalSnapToRecord.Value.Contains(
                                         SnapToMessage.DefaultDatetimeMessage, StringComparison.Ordinal)
                                         ? CurrentIntervalSnapToRecord.Value.Replace(
                                             SnapToMessage.DefaultDatetimeMessage, string.Empty,
                                             StringComparison.Ordinal)
                                         : CurrentIntervalSnapToRecord.Value,
                              MessageType: CurrentIntervalSnapToRecord.MessageType)
                          : new SnapToMessage("", SnapToMessageType.Frame);
        // The snap-to dialog reuses StepIntervalViewModel, fed with the prepared message and not
        // the raw record.
        var viewModel = new StepIntervalViewModel(Messenger, Dispatcher,
                                                  message, MessengerId);
        Messenger.Send(viewModel, MessengerId);
    }

    private async Task ShowGoToDialogAsync()
    {
        if (IsFileBeingInterrogated)
            return;

        TrackTelemetryPageView(Constants.TelemetryPages.GoToDialog);

        await VideoPlayerViewModel.Pause().ConfigureAwait(false);

        // The file date comes from the current file node's metadata; with no file node, null is
        // passed.
        var viewModel = new GoToViewModel(Messenger, Dispatcher, CurrentSnapToRecord,
                                          CurrentFileNode?.NodeMetadata.GetFileDateTime(),
                                          MessengerId);
        Messenger.Send(viewModel, MessengerId);
    }

    protected virtual async Task FastFowardFrameImplementationAsync(bool? fromHotKey)
    {
        // A null argument sends no telemetry event; otherwise Pressed is the string form of the
        // flag.
        if (fromHotKey is not null)
            _Telemetry.TrackEvent("FromHotKey",
                                  new Dictionary<string, string?>
                                      {
                                          { "Pressed", fromHotKey.ToString() }
                                      });

        // Audio-only media has no frames to step, so this returns before pausing.
        if (VideoPlayerViewModel.IsAudioOnly)
            return;

        await VideoPlayerViewModel.Pause();

        // Through Throttle, so repeated presses do not start overlapping steps; this path runs the
        // forward step.
        await ThrottleAsync(FrameStepAsync).ConfigureAwait(false);
    }

    #region Frame Stepping

    protected virtual async Task PreviousFrameImplementation(CancellationToken token)
    {
        var index = CurrentFile?.Index;

        if (index is null)
            return;

        // The direction is set before the empty-frame check, so it stays Backward even when no
        // step happens.
        PlaybackDirection = PlaybackDirection.Backward;

        using var frameStepTimeoutTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(FrameStepTimeoutSeconds));
        // The linked source cancels when the caller's token fires or the FrameStepTimeoutSeconds
        // timer expires, whichever comes first.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(token, frameStepTimeoutTokenSource.Token);

        try
        {
            var frame = CurrentFrame;

            // An empty frame returns here; the finally block still runs, removing a source that
            // was never added.
            if (frame.Equals(Frame.Empty))
                return;

            // The source stays in the shared collection only while the step runs; the finally
            // block removes it on every exit, including cancellation or exceptions.
            FrameStepCancellationTokenSources.Add(cts);

            var frameSourceWrapper = await FrameStepper.StepAsync(frame, FrameStep.Backward, cts.Token)
                                                       .ConfigureAwait(false);

            // A null result means the stepper found no earlier frame; no image change or hooks
            // run.
            if (frameSourceWrapper is null)
            {
                FrameStepNoFrameFound();
                return;
            }

            var displayedFrame = frameSourceWrapper.GetFrame();

            // The stepper's frame is replaced by the index's nearest frame when one exists; if
            // none, the stepper's frame is shown.
            var backOneFrame = index.GetNearestFrame(displayedFrame);

            if (backOneFrame is not null)
                displayedFrame = backOneFrame;

            FrameStepBeforeImageChanged(displayedFrame);

            // Display uses the same linked token, so the timeout can cancel it too; the after hook
            // runs only if display finishes without throwing.
            await DisplayFrameImageAsync(frameSourceWrapper, displayedFrame, cts.Token);

            FrameStepAfterImageChanged(displayedFrame);
        }
        finally
        {
            FrameStepCancellationTokenSources.Remove(cts);
        }
    }

    #endregion Frame Stepping

    protected virtual async Task ShowStepIntervalDialogAsync()
    {
        if (IsFileBeingInterrogated)
            return;

        TrackTelemetryPageView(Constants.TelemetryPages.StepIntervalDialog);

        await VideoPlayerViewModel.Pause().ConfigureAwait(false);

        // The interval record is passed unchanged, possibly null, without the default-text removal
        // done for the snap-to dialog.
        var viewModel = new StepIntervalViewModel(Messenger, Dispatcher, CurrentIntervalSnapToRecord, MessengerId);
        Messenger.Send(viewModel, MessengerId);
    }
}

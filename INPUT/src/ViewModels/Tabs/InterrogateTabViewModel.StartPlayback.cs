/*
 * Handles player actions for the interrogate tab: pausing when a tab change targets this tab,
 * opening an offset editor while a file is being interrogated, seeking with loop marks cleared,
 * and choosing how playback begins. StartPlaybackAsync decides between resuming at a saved mark,
 * starting at a subclip, auto-playing, playing a streaming stream, or showing an error dialog. The
 * choice depends on the metadata's seek mode, the resume mark and the subclip bounds.
 */
using System;
using System.Collections.Generic;

using System.Globalization;

using System.Threading;
using System.Threading.Tasks;


using CommunityToolkit.Mvvm.Messaging;
using ControlzEx.Theming;

using GongSolutions.Wpf.DragDrop.Utilities;

using INPUT.Converters;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Models;
using INPUT.Properties;
using INPUT.Messages;
using INPUT.ViewModels.Dialogs;

using INPUT.Views;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using Microsoft.Win32;

using System.Windows.Controls.Primitives;

namespace INPUT.ViewModels.Tabs;

public partial class InterrogateTabViewModel : PlaybackViewModelBase, IDisposable, IRecipient<RequestInterrogateMessage>, IRecipient<HotKeyClickedMessage>, IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>, IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>, IRecipient<InputRemovedMessage>, IRecipient<ExportMetadataMessage>, IRecipient<RequestTabChangeMessage>, IRecipient<ProjectSettingsChangedMessage>, IRecipient<SeekToPositionMessage>, IRecipient<InterrogateListContextChanged>, IRecipient<ProjectLoadedMessage>, IWaveformPlayer
{
    async Task HandleTabChangeAsync(RequestTabChangeMessage message)
    {
        // Only a request whose target type is this view model pauses the player; requests for
        // other tabs are ignored here.
        if (message.TabType == typeof(InterrogateTabViewModel))
        {
            await VideoPlayerViewModel.Pause().ConfigureAwait(false);
        }
    }

    async Task ShowOffsetAsync()
    {
        // The telemetry event is recorded on every call, even when no file is being interrogated
        // and nothing else happens.
        _Telemetry.TrackEvent(bvb.pvx(33039), new Dictionary<string, string>
        {
            { bvb.pvx(33024), bvb.pvx(33077) }
        });
        if (IsFileBeingInterrogated)
        {
            OffsetViewModel = ActivatorUtilities.CreateInstance<OffsetDateTimeViewModel>(_ServiceProvider);
            _Telemetry.TrackPageView(bvb.pvx(33075));
            await VideoPlayerViewModel.Pause().ConfigureAwait(false);
        }
    }

    private async Task SeekToPositionAsync(double seekPosition)
    {
        // Loop marks are switched off before the seek, so they are already cleared when the player
        // moves.
        LoopInOutMarks = false;
        await VideoPlayerViewModel.SeekToPosition(seekPosition);
    }

    private async Task StartPlaybackAsync(Subclip? subclip, bool isPaused,
        FfmpegMetadata? currentMetadata, CancellationToken token,
        bool autoPlay)
    {
        // Null metadata or a Manual seek mode skips all seeking and goes to the streaming-or-error
        // branch below.
        if (!(currentMetadata is null || currentMetadata.SeekMode == SeekMode.Manual))
        {
            // The resume mark is used only when it is positive and, if there is a subclip, lies
            // within its bounds inclusively. For example, with a subclip from 10 s to 20 s, a mark
            // at 15 s is used, while a mark at 25 s falls through to starting at the subclip's
            // first frame.
            if (ResumeMark.HasValue && ResumeMark.Value.TotalMilliseconds > 0 &&
                (subclip is null || (ResumeMark.Value.TotalSeconds >=
                    subclip.StartingFrame.AdjustedTimePosition && ResumeMark.Value.TotalSeconds <=
                    subclip.EndingFrame.AdjustedTimePosition)))
            {
                await VideoPlayerViewModel.Seek(ResumeMark.Value, CurrentFileNode?.InputFrameRate);
                // When paused and the file index is loaded, the view snaps to the frame at the
                // mark instead of starting playback.
                if (isPaused && CurrentFile?.Index is { IsLoaded: true })
                {
                    // Invariant culture gives the mark the same text form whatever the user's
                    // locale.
                    SnapToMessage snapToMessage = new(ResumeMark.Value.ToString(null, CultureInfo.InvariantCulture),
                        SnapToMessageType.TimeSpan,
                        IsInterval: false, VideoPlayerViewModel.GetCurrentStreamIndex());

                    // The frame found for the mark is taken when there is no subclip, or when it
                    // lies within the subclip, by the same rule as the mark above.
                    await SnapTo(snapToMessage,
                        frm => subclip is null || (frm.AdjustedTimePosition >= subclip.StartingFrame.AdjustedTimePosition &&
                            frm.AdjustedTimePosition <= subclip.EndingFrame.AdjustedTimePosition),
                        LoadCancelManager.GetNextToken()).ConfigureAwait(false);
                }
                else
                {
                    await VideoPlayerViewModel.Play().ConfigureAwait(false);
                }
            }
            else
            {
                // Without a usable resume mark, a subclip starts from its first frame and honours
                // isPaused. Without a subclip, playback starts only when autoPlay is set;
                // otherwise nothing happens.
                if (subclip is not null)
                {
                    await VideoPlayerViewModel.PlayFromFrameAsync(subclip.StartingFrame, isPaused, token)
                        .ConfigureAwait(false);
                }
                else if (autoPlay)
                {
                    await VideoPlayerViewModel.Play().ConfigureAwait(false);
                }
            }
        }
        else
        {
            // Without automatic seeking, playback can begin only when a streaming stream is
            // present.
            if (VideoPlayerViewModel is { StreamingStream: not null })
            {
                await VideoPlayerViewModel.Play().ConfigureAwait(false);
            }
            else
            {
                // A cancelled load returns quietly instead of showing the error dialog.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The error carries a single detail message, which the workflow errors dialog
                // displays.
                IExecutionError executionError = new INPUT.Execution.ExecutionError(
                    StringLocalizer.GetString(LocalizationKey.NotImplementedException),
                    StringLocalizer.GetString(LocalizationKey.Interrogate),
                    new string[1] { StringLocalizer.GetString(LocalizationKey.WaveFormNotFoundMessage) });

                await DialogService.ShowDialog(new WorkflowErrorsViewModel(executionError));
            }
        }
    }
}

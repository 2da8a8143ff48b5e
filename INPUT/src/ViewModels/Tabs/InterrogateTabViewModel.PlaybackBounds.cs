/*
 * Decides whether playback may go on at the current position, given the mark in/out loop and any
 * active subclip, and cycles the player's audio or video. RestartSubclipAtEnd and
 * CheckPlaybackBounds return true when playback can continue. They return false after they have
 * acted themselves by restarting, looping back or pausing. ToggleAudio and ToggleAutoRepeat
 * forward to the player and then raise state notifications.
 */
#nullable disable

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Extensions.Options;
using Microsoft.FeatureManagement;
using Microsoft.Win32;

using Telerik.Windows.Controls;

using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Services;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.ViewModels.Tabs
{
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
        IRecipient<ProjectLoadedMessage>,
        IWaveformPlayer
    {
        /// <summary>
        /// Returns false only after restarting playback at the subclip's StartingFrame, because the
        /// playhead is at or past EndingFrame. It returns true when there is no index or subclip,
        /// or when the frame is still before the end.
        /// </summary>
        private async Task<bool> RestartSubclipAtEnd()
        {
            if (this.CurrentFile?.Index is IIndex &&
                this.Subclip is Subclip subclip &&
                Frame.Compare(this.CurrentFrame, subclip.EndingFrame) >= 0)
            {
                // If the playhead is beyond the end of the subclip, play it again from its start.
                await this.VideoPlayerViewModel.PlayFromFrameAsync(subclip.StartingFrame).ConfigureAwait(false);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Loop mode takes precedence: while LoopInOutMarks is set, the subclip bounds below are
        /// never checked. The section is half-open, so with mark-in keyframe 100 and mark out 200,
        /// frame 200 is already outside it and loops back.
        /// </summary>
        private async Task<bool> CheckPlaybackBounds(Frame currentFrame)
        {
            if (this.LoopInOutMarks)
            {
                if (this.GetCurrentMarkedSection(false, this.Subclip) is MarkedSection section &&
                    section.MarkOut is Frame mark_out &&
                    section.MarkIn is MarkInFrame mark_in &&
                    (Frame.Compare(currentFrame, mark_in.KeyFrame) < 0 || Frame.Compare(currentFrame, mark_out) >= 0))
                {
                    this.CurrentFrame = currentFrame;

                    // The playhead left the marked section, so loop back to its mark in.
                    await this.JumpTo(mark_in.MarkedFrame, CancellationToken.None).ConfigureAwait(false);

                    // Set again after the jump so loop mode is still on when playback restarts,
                    // whatever JumpTo did to it meanwhile.
                    this.LoopInOutMarks = true;

                    await this.VideoPlayerViewModel.PlayFromFrameAsync(mark_in.MarkedFrame).ConfigureAwait(false);

                    return false;
                }

                // Loop mode with no complete marked section, or with the frame inside it, lets
                // playback continue.
                return true;
            }

            if (this.Subclip is null)
            {
                return true;
            }

            var out_frame = this.Subclip.OutFrame;

            // In byte seek mode only BytePosition is compared, and a frame at exactly the out
            // frame's byte position still passes.
            if (this.Subclip.SeekMode == SeekMode.Bytes)
            {
                if (currentFrame.BytePosition <= out_frame.BytePosition)
                {
                    return true;
                }

                // We are beyond the end of the subclip, so stop here.
                await this.VideoPlayerViewModel.Pause().ConfigureAwait(false);

                return false;
            }

            // Here the out frame itself is inclusive, unlike the loop's mark out. With an out
            // frame of 200, frame 200 continues and frame 201 pauses.
            if (Frame.Compare(currentFrame, out_frame) <= 0)
            {
                return true;
            }

            // We are beyond the end of the subclip, so stop here.
            await this.VideoPlayerViewModel.Pause().ConfigureAwait(false);

            return false;
        }

        public async Task ToggleAudio()
        {
            await this.VideoPlayerViewModel.CycleAudio().ConfigureAwait(false);

            this.OnStateChanged();
        }

        public async Task ToggleAutoRepeat()
        {
            // When IsFeatureEnabled returns true for AutoRepeatSubclips, the message is shown and
            // nothing else changes.
            if (_FeatureToggle.IsFeatureEnabled(LicenseFeature.AutoRepeatSubclips))
            {
                await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.AutoRepeatSubclips).ConfigureAwait(false);

                return;
            }
            
            // Any backwards playback is cancelled before the video is cycled.
            this.BackwardsPlaybackCancellationManager.Cancel();

            await this.VideoPlayerViewModel.CycleVideo().ConfigureAwait(false);

            // Clearing _Duration and raising State and WaveformProperties by name tells bindings
            // these values changed with the video cycle.
            this._Duration = null;

            this.OnPropertyChanged("State");
            this.OnPropertyChanged("WaveformProperties");

            this.OnStateChanged();
        }
    }
}

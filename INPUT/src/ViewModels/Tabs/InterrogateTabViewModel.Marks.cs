/*
 * Keeps in and out marks on the current file's marked section and refreshes the reference context
 * shown for a paused frame. SetMarkIn and SetMarkOut fall back to CurrentFrame when no frame is
 * passed, update the marked section, raise CurrentMarkedSection notifications and then call
 * SetMarks. SetMarks clears ReferenceContextNode at once and invokes SetMarksDelay.
 * SetMarksDelayed chooses a new reference node, but only while playback is paused. Seeks and frame
 * steps also feed this path: a seek outside the subclip's span clears FocusedSubclip, and each
 * frame step calls SetMarks again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ControlzEx.Theming;
using INPUT.Common;
using INPUT.Common.Extensions;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Tabs
{
    public partial class InterrogateTabViewModel : PlaybackViewModelBase,
        IRecipient<RequestInterrogateMessage>, IRecipient<HotKeyClickedMessage>,
        IRecipient<InterrogatedFileRemovedMessage>, IRecipient<NodeSettingsUpdated>,
        IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>,
        IRecipient<InputRemovedMessage>, IRecipient<ExportMetadataMessage>,
        IRecipient<RequestTabChangeMessage>, IRecipient<ProjectSettingsChangedMessage>,
        IRecipient<SeekToPositionMessage>, IRecipient<InterrogateListContextChanged>,
        IRecipient<ProjectLoadedMessage>, IWaveformPlayer
    {

        /// <summary>
        /// The mark-in value comes from CalculateDistance, not from the frame itself. SetMarks
        /// still runs when that result is null, so the reference context is refreshed even if no
        /// mark is stored.
        /// </summary>
        private async Task SetMarkIn(Frame frame = null)
        {
            if (frame is null)
            {
                frame = CurrentFrame;
            }

            if (frame == null)
            {
                return;
            }

            var markInFrame = await CalculateDistance(frame);

            if (markInFrame is not null)
            {
                // This is the static object.Equals, so a null Subclip is compared as null. Any new
                // mark-in that differs from the subclip's own mark-in drops the subclip.
                if (!Equals(markInFrame, Subclip?.GetMarkInFrame()))
                {
                    Subclip = null;
                }

                GetCurrentMarkedSection().MarkIn = markInFrame;

                this.OnPropertyChanged(nameof(CurrentMarkedSection));
            }

            SetMarks(frame, null);
        }

        private void SetMarkOut(Frame frame = null)
        {
            // Marking out needs a current file whose Index is not null. Without one, nothing
            // changes.
            if (CurrentFile is not { Index: { } index }) return;

            if (frame == null)
            {
                frame = CurrentFrame;
            }

            if (frame == null)
            {
                return;
            }

            var markedSection = GetCurrentMarkedSection();

            if (markedSection is null) return;

            markedSection.MarkOut = frame;

            // Keeps the rule that a mark-in lies strictly before its mark-out. For example, with
            // the mark-in at frame 120, setting the mark-out at frame 100 makes Compare return a
            // value of zero or less, so the mark-in is cleared.
            if (markedSection.MarkIn != null)
            {
                if (Frame.Compare(frame, markedSection.MarkIn.MarkedFrame) <= 0)
                {
                    markedSection.MarkIn = null;

                    this.OnPropertyChanged(nameof(CurrentMarkedSection));
                }
            }

            this.OnPropertyChanged(nameof(CurrentMarkedSection));

            SetMarks(frame);
        }

        /// <summary>
        /// Removes the whole current marked section, both marks, from its owning file node. It
        /// never creates a section. A stream node resolves to its parent FileNode. The new-subclip
        /// command's CanExecute is refreshed even when no file node is found.
        /// </summary>
        private void DeleteInAndOutMarks()
        {
            var currentMarkSection = GetCurrentMarkedSection(createIfNotExists: false);

            if (currentMarkSection is null) return;

            FileInputNode currentFileNode = CurrentFileNode as FileInputNode;
            if (currentFileNode is null)
            {
                currentFileNode = (CurrentFileNode as StreamInputNode)?.FileNode;
            }

            if (currentFileNode is not null)
            {
                currentFileNode.MarkedSections.Remove(currentMarkSection);

                this.OnPropertyChanged(nameof(CurrentMarkedSection));
                this.OnPropertyChanged("MarkedSections");
            }

            HandleNewSubclipCommand.DispatchCanExecuteChanged(Dispatcher);
        }

        protected bool CanExportCurrentFrame => !IsCurrentVideoFileStreaming;

        /// <summary>
        /// Pauses playback before running to the mark-out frame. Without a focused subclip it does
        /// nothing.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSnapToOutMarkSections))]
        private async Task SnapToMarkOut()
        {
            if (FocusedSubclip is null) return;

            await VideoPlayerViewModel.Pause();

            await RunToCurrentMarkOutFrame();
        }

        /// <summary>
        /// progressPercent is used as a fraction of the duration. For example, a duration of 200
        /// and a value of 0.25 seek to 50.
        /// </summary>
        public async Task OnAudioPositionSelected(double progressPercent)
        {
            await OnPositionSelected(Duration * progressPercent);
        }

        [RelayCommand]
        protected override async Task OnPositionSelected(double seekPosition)
        {
            await base.OnPositionSelected(seekPosition);
        }

        protected override void AfterSeekToPosition(double seekPosition)
        {
            base.AfterSeekToPosition(seekPosition);

            // Converts the seek position to a 0–100 share of the duration. For example, a seek to
            // 30 in 120 gives 25, which is then compared with the subclip's FramePosition bounds.
            var seekPercent = (seekPosition / this.Duration) * 100;

            // Reads Subclip once, so both bounds come from the same object.
            var temp = Subclip;

            if (temp != null)
            {
                var startingFrame = temp.StartingFrame;
                var endingFrame = temp.EndingFrame;

                if ((startingFrame != null) &&
                    (endingFrame != null))
                {
                    double startProgress = FramePosition(startingFrame);
                    double endProgress = FramePosition(endingFrame);

                    // Seeking outside the subclip's start-to-end span removes its focus.
                    if (seekPercent < startProgress || endProgress < seekPercent)
                    {
                        this.FocusedSubclip = null;
                    }
                }
            }
        }

        private void SetMarks(Frame currentFrame, MarkedSection markedSection = null)
        {
            ReferenceContextNode = null;

            SetMarksDelay.Invoke();
        }

        /// <summary>
        /// Runs only while paused and with a current frame. It picks the first reference, other
        /// than narrative reports, whose Files include CurrentFile, ordered by CurrentFile's
        /// position in that list. It stays null when there is no current file.
        /// </summary>
        private void SetMarksDelayed()
        {
            if (!VideoPlayerViewModel.IsPaused)
            {
                return;
            }

            var currentFrame = CurrentFrame;

            if (currentFrame is null)
            {
                return;
            }

            BaseInputNode referenceNode = null;

            if (CurrentFile is not null)
            {
                var markedSectionWithFrame = GetCurrentMarkedSection(createIfNotExists: false);

                referenceNode = References
                    .Where(r => r.Files.Contains(CurrentFile) && r is not NarrativeReportNode)
                    .OrderBy(r => r.Files.IndexOf(CurrentFile))
                    .FirstOrDefault();
            }

            ReferenceContextNode = referenceNode;

            this.HandleNewSubclipCommand.DispatchCanExecuteChanged(Dispatcher);
        }

        /// <summary>
        /// SetMarks runs after the new image shows, so the reference context matches the stepped-to
        /// frame.
        /// </summary>
        protected override void FrameStepAfterImageChanged(Frame newFrame)
        {
            base.FrameStepAfterImageChanged(newFrame);

            SetMarks(newFrame);
        }

        /// <summary>
        /// The subclip check runs before the image changes, using the frame about to be shown.
        /// </summary>
        protected override void FrameStepBeforeImageChanged(Frame newFrame)
        {
            ClearSubclipIfNecessary(newFrame);
        }
    }
}

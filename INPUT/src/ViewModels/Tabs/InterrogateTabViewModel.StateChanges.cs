/*
 * Keeps the interrogate tab in step with playback. When the current file, frame, index state or
 * played node changes, it refreshes which commands can run, drops stale subclip focus and
 * duration, updates marks, GPS location and transcript position, and broadcasts which node is
 * being interrogated. These overrides are hooks that the playback base class calls; several
 * refresh command availability on the UI dispatcher.
 */
using System.Diagnostics;
using System.IO.Compression;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Input;
using System.Windows;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Transcripts;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;
using Microsoft.Win32;

namespace INPUT.ViewModels.Tabs
{
    public partial class InterrogateTabViewModel
        : PlaybackViewModelBase,
            IRecipient<RequestInterrogateMessage>, IRecipient<HotKeyClickedMessage>, IRecipient<InterrogatedFileRemovedMessage>,
            IRecipient<NodeSettingsUpdated>, IRecipient<ReloadMetadataMessage>, IRecipient<ApplicationShutDownMessage>,
            IRecipient<InputRemovedMessage>, IRecipient<ExportMetadataMessage>, IRecipient<RequestTabChangeMessage>,
            IRecipient<ProjectSettingsChangedMessage>, IRecipient<SeekToPositionMessage>,
            IRecipient<InterrogateListContextChanged>, IRecipient<ProjectLoadedMessage>
    {
        /// <summary>
        /// Setting the loading state also notifies bindings to re-read IsByteMode, which has no
        /// setter to raise its own notification.
        /// </summary>
        public override bool IsLoading
        {
            get => base.IsLoading;
            set
            {
                base.IsLoading = value;
                OnPropertyChanged(nameof(IsByteMode));
            }
        }

        /// <summary>
        /// True only when metadata exists, it seeks by bytes, and the player is not audio-only. An
        /// audio-only file reports false even if its metadata says Bytes.
        /// </summary>
        private bool IsByteMode => CurrentMetadata is not null && CurrentMetadata.SeekMode == SeekMode.Bytes &&
                                   !VideoPlayerViewModel.IsAudioOnly;

        protected override void OnCurrentFileChangedCore(VideoFileInfo fileInfo)
        {
            base.OnCurrentFileChangedCore(fileInfo);

            // These commands' availability depends on the current file, so each re-queries
            // CanExecute through the dispatcher.
            HandleMarkInCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleMarkOutCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleAddMarkerCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleCaptureCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleNewSubclipCommand.DispatchCanExecuteChanged(Dispatcher);

            // A subclip focused on the previous file is unfocused and released so focus does not
            // carry over to the new one.
            if (FocusedSubclip is not null)
            {
                FocusedSubclip.IsFocused = false;
                FocusedSubclip = null;
            }

            // Clearing the cached duration and raising the notification makes Duration be worked
            // out again for the new file.
            _Duration = null;
            OnPropertyChanged(nameof(Duration));


            BaseInputNode? node = CurrentFileNode;
            DateTime? fileDateTime = node?.NodeMetadata.GetFileDateTime(_TimeZoneProvider.Current);

            // HasTimeCode is left untouched unless node metadata yields a file date/time in the
            // current time zone and a current file exists.
            if (fileDateTime is null || CurrentFile is null)
            {
                return;
            }

            CurrentFile.HasTimeCode = true;
        }


        protected override void OnCurrentFrameChanged(Frame? value)
        {
            // Once disposed, frame changes are ignored so no commands or child view models are
            // touched.
            if (_Disposed)
            {
                return;
            }
            IndexWarning = false;

            HandleCaptureCommand.DispatchCanExecuteChanged(Dispatcher);
            FastForwardCommand.DispatchCanExecuteChanged(Dispatcher);
            ForcePosition = null;

            base.OnCurrentFrameChanged(value);

            SetMarks(value, null);


            // The result is null when there is no current file or it has no GPS index.
            CurrentGpsLocation = CurrentFile?.GpsIndex?.GetTimestampedGpsLocation(value, _TimeZoneProvider.Current);

            TranscriptViewModel.CurrentFrame = value;
        }

        protected override void OnIndexLoadedChanged(bool value)
        {
            ExportCurrentFrameCommand.DispatchCanExecuteChanged(Dispatcher);
        }


        /// <summary>
        /// Unfocuses the subclip when the frame lies before its StartingFrame or after its
        /// EndingFrame; frames equal to either boundary count as inside. Nothing changes for a null
        /// frame or when either boundary is unset.
        /// </summary>
        private void ClearSubclipIfNecessary(Frame? value)
        {
            Subclip? subclip = Subclip;

            if (value is not null && subclip is { StartingFrame: not null, EndingFrame: not null } &&
                (Frame.Compare(value, subclip.StartingFrame) < 0 ||
                 Frame.Compare(value, subclip.EndingFrame) > 0))
            {
                FocusedSubclip = null;
            }
        }

        protected override void OnPlayedNodeChanged(BaseInputNode? oldValue, BaseInputNode? newValue)
        {
            OnStateChanged();
        }

        private void OnStateChanged()
        {
            Stream? interrogatedStream = VideoPlayerViewModel.VideoStream ?? VideoPlayerViewModel.AudioStream;

            // For a stream node, looks among its file's streams for the one matching the active
            // video stream, or the audio stream when there is no video. If none matches, n is
            // null. Any other node is reported as it is.
            BaseInputNode? n = PlayedNode is StreamInputNode streamNode ? streamNode.FileNode.Streams.FirstOrDefault(s => s.Stream.Equals(interrogatedStream)) : PlayedNode;

            Messenger.Send(new InterrogateStateChangedMessage(n, VideoPlayerViewModel.VideoStream, VideoPlayerViewModel.AudioStream));
        }
        

        private async Task JumpTo(Frame frame, CancellationToken token)
        {
            // The frame is shown on the UI thread through InvokeAsync, so the inner task must be
            // awaited too.
            await await Application.Current.Dispatcher.InvokeAsync(() => VisualizeFrame(frame, token));
        }
    }
}

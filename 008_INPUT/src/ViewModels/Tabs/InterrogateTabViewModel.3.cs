using System.Diagnostics;
using System.IO.Compression;
using CommunityToolkit.Mvvm.Input;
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
using Timestamp = INPUT.Lib.Models.Framing.Timestamp;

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
        public override bool IsLoading
        {
            get => base.IsLoading;
            set
            {
                // IsByteMode depends on metadata that loading changes, so its binding is refreshed
                // with every loading change.
                base.IsLoading = value;
                OnPropertyChanged(nameof(IsByteMode));
            }
        }

        /// <summary>
        /// Byte seek mode applies only to files with a video stream; audio-only playback never
        /// reports byte mode.
        /// </summary>
        private bool IsByteMode => CurrentMetadata is not null && CurrentMetadata.SeekMode == SeekMode.Bytes &&
                                   !VideoPlayerViewModel.IsAudioOnly;

        protected override void OnCurrentFileChangedCore(VideoFileInfo fileInfo)
        {
            base.OnCurrentFileChangedCore(fileInfo);

            HandleMarkInCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleMarkOutCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleAddMarkerCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleCaptureCommand.DispatchCanExecuteChanged(Dispatcher);
            HandleNewSubclipCommand.DispatchCanExecuteChanged(Dispatcher);
            OnPropertyChanged(nameof(PlaybackModeDescription));
            OnPropertyChanged(nameof(ExportButtonTip));
            OnPropertyChanged(nameof(SubclipTypeDescription));

            // A subclip focused in the previous file is unfocused so that it does not stay
            // highlighted or bound to the new file.
            if (FocusedSubclip is not null)
            {
                FocusedSubclip.IsFocused = false;
                FocusedSubclip = null;
            }

            // The cached duration is cleared so the time-related properties are recomputed for the
            // new file.
            _Duration = null;
            OnPropertyChanged(nameof(Duration));
            OnPropertyChanged(nameof(CurrentTime));
            OnPropertyChanged(nameof(EstimatedDurationSeconds));
            OnPropertyChanged(nameof(EstimatedDurationMs));


            BaseInputNode? node = CurrentFileNode;
            DateTime? fileDateTime = node?.NodeMetadata.GetFileDateTime(_TimeZoneProvider.Current);

            // A time code is only flagged when the file node can give a date and time in the
            // current time zone.
            if (fileDateTime is null || CurrentFile is null)
            {
                return;
            }

            CurrentFile.HasTimeCode = true;
        }


        protected override void OnCurrentFrameChanged(Frame? value)
        {
            // Frame updates can come in after disposal and are ignored then.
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


            // GPS location is looked up per frame from the file's GPS index and is null when the
            // file has no index.
            CurrentGpsLocation = CurrentFile?.GpsIndex?.GetTimestampedGpsLocation(value, _TimeZoneProvider.Current);

            TranscriptViewModel.CurrentFrame = value;
        }

        protected override void OnIndexLoadedChanged(bool value)
        {
            ExportCurrentFrameCommand.DispatchCanExecuteChanged(Dispatcher);
        }


        private void ClearSubclipIfNecessary(Frame? value)
        {
            Subclip? subclip = Subclip;

            // The focused subclip is cleared only when both ends are set and the frame falls
            // outside them; a frame on either boundary keeps it.
            if (value is not null && subclip is { StartingFrame: not null, EndingFrame: not null } &&
                (value.CompareTo(subclip.StartingFrame) < 0 ||
                 value.CompareTo(subclip.EndingFrame) > 0))
            {
                FocusedSubclip = null;
            }
        }

        protected override Task SkipToNextFile()
        {
            // The quick review list skips only unviewed files, while other lists use the base
            // ordering.
            return ListContext == FileListTab.QuickReviewFileList ? SkipToNextUnviewedFile() : base.SkipToNextFile();
        }

        protected override Task SkipToPreviousFile()
        {
            return ListContext == FileListTab.QuickReviewFileList ? SkipToPreviousUnviewedFile() : base.SkipToPreviousFile();
        }

        protected override void OnPlayedNodeChanged(BaseInputNode? oldValue, BaseInputNode? newValue)
        {
            OnStateChanged();
        }

        private void OnStateChanged()
        {
            Stream? interrogatedStream = VideoPlayerViewModel.VideoStream ?? VideoPlayerViewModel.AudioStream;

            // For a stream node, the stream node that matches the playing video stream, or the
            // audio stream when there is no video, is reported instead of the file's own node.
            BaseInputNode? n = PlayedNode is StreamInputNode streamNode ? streamNode.FileNode.Streams.FirstOrDefault(s => s.Stream.Equals(interrogatedStream)) : PlayedNode;

            Messenger.Send(new InterrogateStateChangedMessage(n, VideoPlayerViewModel.VideoStream, VideoPlayerViewModel.AudioStream));
        }
        
        async void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message)
        {
            try
            {
                await PlayAsync(message.Node, message.Value, message.IsPaused, message.AutoPlay);
            }
            catch (Exception e)
            {
                // The messenger handler is async void, so exceptions are caught here so they
                // cannot reach the dispatcher unobserved.
                Debug.Fail(e.Message, e.ToString());
            }
        }
        
        public async Task PlayAsync(BaseInputNode node, bool isResumeMode = false, bool isPaused = false, bool autoPlay = true)
        {
            // Each call takes a new token; any step that finds the token is no longer current
            // stops, so only the latest request to play finishes setting up state.
            int token = ++_PlayToken;

            try
            {
                DisposeLoadingPlayer();

                // The outgoing position is saved on the incoming node's init model before the
                // current player is torn down; CurrentTime still reflects the old player at this
                // point.
                node.InitState.GetModel().LastPositionSeconds = CurrentTime;

                _ = Task.Factory.StartNew(async () => {
                    try
                    {
                        await DisposeCurrentPlayerAsync();
                    }
                    catch (Exception e)
                    {
                        Debug.Fail(e.Message, e.ToString());
                    }
                });

                double? initialCurrentTime = CurrentTime;
                // Logging the close runs on the dispatcher with the time captured before disposal
                // starts, so the logged position is not changed by the new file loading.
                _ = Task.Factory.StartNew(async () => {
                    try
                    {
                        await Application.Current.Dispatcher.BeginInvoke(LogPlayerClose, node, initialCurrentTime);
                    }
                    catch (Exception e)
                    {
                        Debug.Assert(Application.Current.Dispatcher.CheckAccess(), e.Message, e.ToString());
                    }
                });

                VideoFileInfo? info = node.FileNode.Model;

                if (info is null)
                {
                    Debug.Fail("Null file");

                    return;
                }

                if (!IsCurrentPlayToken(token))
                {
                    return;
                }

                PlayResult result = await PlayCoreAsync(node, isResumeMode, isPaused, autoPlay, token);

                // On cancellation or a newer play request, the node's init model is reset so a
                // later focus does not restore stale playback state.
                if (result == PlayResult.Cancelled || !IsCurrentPlayToken(token))
                {
                    node.InitState.SetModel(default);

                    return;
                }
                
                await UpdateStateAsync(node);
                // Playback speed always resets to 1 for a newly played file, and the node metadata
                // keeps that speed and the current audio option.
                InitializePlaybackSpeedMessage message = new (1);
                LastPlaybackSpeedValue = 1;
                node.NodeMetadata.LastPlaybackSpeedValue = LastPlaybackSpeedValue;
                node.NodeMetadata.LastPlaybackAudioOption = LastPlaybackAudioOption;
                Messenger.Send(message);
            
                // Presets 6, 8, 11 and 13 switch on image effects after each load; preset 11
                // applies both the color inversion and the histogram grid toggle.
                if (CurrentPreset == 6)
                {
                    ToggleInvertColorsCommand.Execute(null);
                }
                else if (CurrentPreset is 8 or 13)
                {
                    ToggleHistogramGridSideCommand.Execute(null);
                }
                else if (CurrentPreset == 11)
                {
                    ToggleInvertColorsCommand.Execute(null);
                    ToggleHistogramGridSideCommand.Execute(null);
                }
            }
            catch (Exception e)
            {
                Debug.Fail(e.Message, e.ToString());
                node.InitState.SetModel(default);
            }
        }
        
        private async Task<bool> Focus(BaseInputNode node, CancellationToken token)
        {
            try
            {
                Debug.Assert(Application.Current.Dispatcher.CheckAccess());
                FocusedSubclip = null;

                // When the node focuses a subclip, the playback state saved in its init model is
                // restored and playback seeks to the subclip's in point; without saved state it
                // pauses.
                if (node.FocusSubclip())
                {
                    if (node.InitState.Model.TryGetValue(out InitializationInfo? init))
                    {
                        switch (init.PlaybackState)
                        {
                            case PlaybackState.Play:
                                {
                                    await CommandManager.Play();

                                    break;
                                }
                            case PlaybackState.Pause:
                            case PlaybackState.Initializing:
                                {
                                    await CommandManager.Pause();

                                    break;
                                }
                            case PlaybackState.Stopped:
                                {
                                    await CommandManager.Stop();

                                    break;
                                }
                        }
                    }
                    else
                    {
                        await CommandManager.Pause();
                    }
                    
                    // While the player is still loading no seek is issued and WaitingToPause stays
                    // false, so the caller falls back to disabling playback.
                    if (PlayerLoading)
                    {
                        WaitingToPause = false;
                        return false;
                    }

                    WaitingToPause = true;

                    try
                    {
                        return await SeekPlaybackCommand.ExecuteAsync(node.Subclip!.InPoint);
                    }
                    finally
                    {
                        WaitingToPause = false;
                    }
                }

                BaseInputNode? node1 = CurrentFileNode;
                bool isOriginal = false;
                TimeSpan? selected = node1?.NodeMetadata.GetFileTimeSpan(out isOriginal) ?? CurrentFile?.RecordedDateTime?.TimeOfDay;

                if (CurrentPlayer is null || selected is not { } a)
                {
                    return false;
                }

                bool rounded = false;

                // Date container layouts compare the selected time with the player's recorded
                // range: a time within one second of the end is floored so it stays seekable, and
                // a time before the recorded minimum is rejected unless it was floored or equals
                // the floored length.
                if (MediaContainer is RelativeDateContainer or GeneratedDateHeaderContainer or GrandParentDateContainer)
                {
                    if (selected.Value.TotalSeconds + 1 >= CurrentPlayer.Length!.Value)
                    {
                        selected = TimeSpan.FromSeconds(Math.Floor(selected.Value.TotalSeconds));
                        rounded = true;
                    }

                    bool equals = selected.Value.Equals(TimeSpan.FromSeconds(Math.Floor(CurrentPlayer.Length!.Value)));

                    // Clock range nodes may start from zero rather than the recorded minimum.
                    double min = node is ClockRangeInputNode ? 0 : CurrentPlayer.Recorded!.Value.Min;

                    if (!rounded && !equals && selected.Value.TotalSeconds < min)
                    {
                        return false;
                    }
                }
                else
                {
                    // Other layouts clamp negative times to zero and floor times in the last
                    // second, but they never reject a time.
                    if (selected.Value < TimeSpan.Zero)
                    {
                        selected = TimeSpan.Zero;
                    }

                    if (selected.Value.TotalSeconds + 1 >= CurrentPlayer.Length!.Value)
                    {
                        selected = TimeSpan.FromSeconds(Math.Floor(selected.Value.TotalSeconds));
                    }
                }

                (double left, double right) = CurrentPlayer!.TranslateOriginalTime(selected.Value.TotalSeconds, isOriginal);

                TimeSpan d = TimeSpan.FromSeconds(right);

                // If the recorded and embedded timestamps differ from the translated time by more
                // than one second, the translated span is used; otherwise the right value from the
                // translation is used. Both timestamps are shifted by the same negated zone offset
                // before they are subtracted.
                double time = CurrentFile?.EmbeddedDateTime is { } embeddedDateTime && ToDateTimeOffset(CurrentFile.RecordedDateTimeWithMilliseconds, -_TimeZoneProvider.Current.GetCurrentOffset()) - ToDateTimeOffset(embeddedDateTime, -_TimeZoneProvider.Current.GetCurrentOffset()) is { } d1 && double.Abs(d1.TotalSeconds - d.TotalSeconds) > 1
                    ? d.TotalSeconds
                    : right;

                // A user time adjustment from the media controller is added after translation, in
                // seconds.
                time += MediaControllerViewModel?.TimeAdjustment ?? 0;

                if (PlayerLoading)
                {
                    WaitingToPause = false;
                    return false;
                }

                WaitingToPause = true;
                TimeSpan offset = _TimeZoneProvider.Current.GetCurrentOffset();

                try
                {
                    await TimeLabelServiceProvider.GetFrameTimeLabelService(offset).GoToTime(CurrentPlayer, time, CommandManager);
                }
                finally
                {
                    WaitingToPause = false;
                }
            }
            catch (Exception e)
            {
                // On failure the saved playback state is restored as well as possible, then
                // cleared so the same error is not replayed on the next focus.
                Debug.Fail(e.Message, e.ToString());

                if (node.InitState.Model.TryGetValue(out InitializationInfo? init))
                {

                    try
                    {
                        switch (init.PlaybackState)
                        {
                            case PlaybackState.Play:
                                {
                                    await CommandManager.Play();

                                    break;
                                }
                            case PlaybackState.Pause:
                            case PlaybackState.Initializing:
                                {
                                    await CommandManager.Pause();

                                    break;
                                }
                            case PlaybackState.Stopped:
                                {
                                    await CommandManager.Stop();

                                    break;
                                }
                        }
                    }
                    finally
                    {
                        node.InitState.SetModel(default);
                    }
                }

            }
            finally
            {
                // WaitingToPause is cleared on every path, including exceptions, so the player is
                // never left expecting a pause.
                WaitingToPause = false;
            }

            return true;
        }
        
        protected override async Task InitializePlayer(BaseInputNode node, VideoFileInfo currentFile, CancellationToken token)
        {
            try
            {
                await base.InitializePlayer(node, currentFile, token);

                // The focus task is started before the token checks, and its result is only
                // awaited if this play request is still current.
                if (Focus(node, token) is not { } t)
                {
                    return;
                }
                
                if (token.IsCancellationRequested || !IsCurrentPlayToken(_PlayToken))
                {
                    return;
                }

                if (!await t)
                {
                    return;
                }

                if (token.IsCancellationRequested || !IsCurrentPlayToken(_PlayToken))
                {
                    return;
                }
            }
            finally
            {
                // Keepalive handling follows the compact setting whatever happens during
                // initialization.
                CommandManager.SetKeepaliveHandlingEnabled(Compact);
            }
        }


        private async Task JumpTo(Frame frame, CancellationToken token)
        {
            // Focus is awaited on the UI thread through InvokeAsync, so the inner task must be
            // awaited too; a false result means the position could not be restored and playback is
            // disabled around the frame instead.
            if (!await await Application.Current.Dispatcher.InvokeAsync(() => Focus(frame, token)))
            {
                await TemporarilyDisablePlayback(frame);
            }
        }
    }
}

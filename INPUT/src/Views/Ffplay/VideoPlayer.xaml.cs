/*
 * A WPF control that plays media through a MediaElement hosted inside a Zoombox and relays the
 * player's activity to the rest of the application. Rendering, position, pause and volume events
 * from the element are passed on as this control's own events, and frame events carry stream and
 * seek information taken from the bound VideoPlayerViewModel. Opening media runs through the
 * MediaInitializing and MediaOpening handlers, which apply the view model's stream choices, the
 * HTTP headers and a user agent. A seek counter shared between Seek and the render handlers
 * suppresses frame events while a seek is in flight. Messenger registrations drive zoom fitting
 * and the full-screen flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Norderio.Ffmpeg.Util;
using Norderio.Investigate.Player;
using Norderio.Investigate.Player.Common;

using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Messages;
using INPUT.ViewModels.Ffplay;
using INPUT.Lib;
using INPUT.Lib.Ffmpeg.Ffme;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using INPUT.Views.Interrogate;

using Xceed.Wpf.Toolkit.Zoombox;

using Point = System.Windows.Point;
using MediaElement = Norderio.Investigate.Player.MediaElement;

namespace INPUT.Views.Ffplay
{
    public partial class VideoPlayer : IVideoPlayer, IRecipient<FitToBoundsMessage>
    {
        #region Fields

        #region Dependency Properties

        /// <summary>
        /// Is Full Screen Property
        /// </summary>
        public static readonly DependencyProperty IsFullScreenProperty = DependencyProperty.Register(nameof(IsFullScreen), typeof(bool), typeof(VideoPlayer), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="HeaderAlignment"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HeaderAlignmentProperty = DependencyProperty.Register(nameof(HeaderAlignment), typeof(HorizontalAlignment), typeof(VideoPlayer), new PropertyMetadata(HorizontalAlignment.Center));

        /// <summary>
        /// Identifies the <see cref="Viewport"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ViewportProperty = DependencyProperty.Register(nameof(Viewport), typeof(Rect), typeof(VideoPlayer), new PropertyMetadata(Rect.Empty));

        /// <summary>
        /// Identifies the <see cref="PreserveViewportOnVisibilityChange"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PreserveViewportOnVisibilityChangeProperty = DependencyProperty.Register(nameof(PreserveViewportOnVisibilityChange), typeof(bool), typeof(VideoPlayer), new PropertyMetadata(false));

        #endregion
        /// <summary>
        /// Set on the first time the control becomes visible. Later showings may restore the saved
        /// viewport instead of fitting the content again.
        /// </summary>
        private bool _HasBeenVisible;
        /// <summary>
        /// This property is fed only by the one-way binding to Zoombox.ActualHeight made in the
        /// constructor, so the CLR wrapper has no setter.
        /// </summary>
        public static readonly DependencyProperty PlayerHeightProperty = System.Windows.DependencyProperty.Register("PlayerHeight", typeof(double), typeof(VideoPlayer), new System.Windows.PropertyMetadata(0d));
        /// <summary>
        /// Replaced with a new Guid on every open and every seek, and stamped into each
        /// VideoFrameData. Subscribers can use it to tell frames rendered before a seek from frames
        /// rendered after it.
        /// </summary>
        private Guid _SeekId = Guid.NewGuid();
        /// <summary>
        /// This is a counter, not a flag, so overlapping seeks each keep it above zero until their
        /// own Seek call finishes.
        /// </summary>
        private int _IsSeeking;
        private VideoPlayerViewModel ViewModel { get; set; }
        /// <summary>
        /// Set by the OpenVideo overloads. It is sent as the headers option only when the source is
        /// http or https.
        /// </summary>
        private string Headers { get; set; }
        /// <summary>
        /// Holds the volume last set while the speed ratio was exactly 1. SetSpeedRatio restores it
        /// when playback drops back from fast speeds, which are muted.
        /// </summary>
        private double HoldVolume { get; set; }
        /// <summary>
        /// Setting true increments the counter and setting false decrements it, so every true needs
        /// a matching false, as Seek does in its finally block.
        /// </summary>
        private bool IsSeeking
        {
            get => _IsSeeking > 0;
            set
            {

                if (value)
                {
                    Interlocked.Increment(ref _IsSeeking);
                }
                else
                {
                    Interlocked.Decrement(ref _IsSeeking);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// In design mode the constructor stops after InitializeComponent, so no events or
        /// messenger handlers are wired up.
        /// </summary>
        public VideoPlayer()
        {
            InitializeComponent();

            if (WpfMvvmExtensions.IsInDesignMode) { return; }
            DataContextChanged += OnDataContextChanged;
            MediaElement.RenderingVideo += MediaElementOnRenderingVideo;

            // Viewport follows the Zoombox's ViewportRectangle one way, so it always holds the
            // current pan and zoom for VideoPlayerIsVisibleChanged to restore.
            System.Windows.Data.BindingOperations.SetBinding(this, ViewportProperty, new System.Windows.Data.Binding("ViewportRectangle") { Source = Zoombox, Mode = System.Windows.Data.BindingMode.OneWay });

            MediaElement.RenderingAudio += MediaElementOnRenderingAudio;
            MediaElement.PositionChanged += MediaElementPositionChanged;
            MediaElement.PropertyChanged += MediaElementOnPropertyChanged;
            MediaElement.AudioDeviceStopped += MediaElementAudioDeviceStopped;
            MediaElement.SeekingEnded += MediaElementSeekingEnded;
            MediaElement.StepForward();
            System.Windows.Data.BindingOperations.SetBinding(this, PlayerHeightProperty, new System.Windows.Data.Binding("ActualHeight") { Source = Zoombox, Mode = System.Windows.Data.BindingMode.OneWay });

            // The same handler serves MediaChanging and MediaOpening, so the stream selection is
            // applied again whenever ChangeMedia reopens the current media.
            MediaElement.MediaChanging += MediaOpening;
            MediaElement.MediaOpening += MediaOpening;
            IsVisibleChanged += VideoPlayerIsVisibleChanged;
            MediaElement.MediaInitializing += MediaElementMediaInitializing;

            // Messages wiring

            var messenger = Locator.GetRequiredService<IMessenger>();
            // RegisterAll subscribes every IRecipient interface this class implements, which here
            // covers FitToBoundsMessage.
            messenger.RegisterAll(this);

            messenger.Register<VideoPlayer, FitVideoToWindowMessage>(this, (x, m) => x.OnVideoPlayerUndocked(m));

            // Docking and undocking only flip IsFullScreen. Undocking itself does not refit the
            // content; that happens through FitVideoToWindowMessage.
            messenger.Register<VideoPlayer, VideoPlayerDockedMessage>(this, (x, m) =>
            {
                x.IsFullScreen = false;
            });

            messenger.Register<VideoPlayer, VideoPlayerUndockedMessage>(this, (x, m) =>
            {
                x.IsFullScreen = true;
            });
        }

        /// <summary>
        /// When the audio device stops, the current media is reopened through ChangeMedia. This
        /// runs MediaOpening again, so the view model's streams are chosen afresh.
        /// </summary>
        private void MediaElementAudioDeviceStopped(object sender, EventArgs e)
        {
            (sender as MediaElement)?.ChangeMedia();
        }

        /// <summary>
        /// Reports a finished seek as AudioFrameData with the frame position in seconds and the
        /// actual position expressed against the audio stream's time base. It reports nothing when
        /// there is no audio stream index, no actual position or no view model audio stream.
        /// </summary>
        private void MediaElementSeekingEnded(object? sender, EventArgs e)
        {
            if (sender is not MediaElement mediaElement || mediaElement.MediaCore.State.AudioStreamIndex < 0) { return; }

            var ratio = new Ratio(mediaElement.MediaCore.MediaInfo.Streams[mediaElement.MediaCore.State.AudioStreamIndex].TimeBase);

            var actualPosition = mediaElement.ActualPosition;
            if (!actualPosition.HasValue) { return; }

            var timePosition = actualPosition.GetValueOrDefault();
            long posInMs = timePosition.ToLong(ratio);

            var audioStream = (ViewModel != null) ? ViewModel.AudioStream : null;
            if (audioStream == null) { return; }

            // If the counter shows more than one seek in progress, this completion is not
            // reported.
            if (Volatile.Read(ref _IsSeeking) > 1) { return; }

            AudioSeekCompleted?.Invoke(this, new AudioFrameData(mediaElement.FramePosition.TotalSeconds, posInMs, audioStream));
        }

        /// <summary>When overridden in a derived class, is invoked whenever the effective value of a property changes.</summary>
        /// <param name="sizeInfo">Details of the old and new size involved in the change.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            ArgumentNullException.ThrowIfNull(sizeInfo);

            base.OnRenderSizeChanged(sizeInfo);

            var width = sizeInfo.NewSize.Width;

            // Picks a visual state from the new width, for example 500 gives ShorterThan640px, 700
            // gives ShorterThan800px, and 800 or more gives Default.
            var key = width < 640
                ? "ShorterThan640px"
                : width < 800
                    ? "ShorterThan800px"
                    : "Default";

            VisualStateManager.GoToState(this, key, true);
        }
        #endregion

        /// Event raised when seeking has completed within the current media stream
        public event EventHandler<AudioFrameData>? AudioSeekCompleted;
        /// <summary>
        /// Event raised when the current frame has changed.
        /// </summary>
        public event EventHandler<FrameEventArgs>? CurrentFrameChanged;

        /// <summary>
        /// Event raised when the current position has been changed.
        /// </summary>
        public event EventHandler<PositionChangedEventArgs>? PositionChanged;
        public event EventHandler? IsPausedChanged;
        public event EventHandler<VolumeChangedEventArgs>? VolumeChanged;
        #region MyPlayer wrappers

        /// <summary>
        /// Gets or sets whether the player is shown full screen.
        /// </summary>
        public bool IsFullScreen
        {
            get
            {
                return (bool)GetValue(IsFullScreenProperty);
            }
            set
            {
                SetValue(IsFullScreenProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the header alignment.
        /// </summary>
        /// <value>
        /// The header alignment.
        /// </value>
        public HorizontalAlignment HeaderAlignment
        {
            get { return (HorizontalAlignment)GetValue(HeaderAlignmentProperty); }
            set { SetValue(HeaderAlignmentProperty, value); }
        }








        /// <summary>
        /// Zooms to an explicit viewport rectangle in content pixel coordinates.
        /// Empty rectangles and rectangles without a positive size are ignored.
        /// </summary>
        public void ZoomTo(Rect viewport)
        {
            // An empty rectangle, including the Rect.Empty default of Viewport, is ignored rather
            // than passed on to the Zoombox.
            if (viewport.IsEmpty)
            {
                return;
            }

            if (viewport.Width <= 0) { return; }
            if (viewport.Height <= 0) { return; }

            Zoombox.ZoomTo(viewport);
        }


        public Rect Viewport => (Rect)GetValue(ViewportProperty);

        /// <summary>
        /// Gets or sets whether the zoombox viewport is preserved when the visibility
        /// of the player changes. The default value for this property is <see langword="false"/>.
        /// </summary>
        public bool PreserveViewportOnVisibilityChange
        {
            get { return (bool)GetValue(PreserveViewportOnVisibilityChangeProperty); }
            set { SetValue(PreserveViewportOnVisibilityChangeProperty, value); }
        }

        public double PlayerHeight
        {
            get
            {
                return ((double)(this.GetValue(PlayerHeightProperty)));
            }
        }

        /// <summary>
        /// Only transitions to visible are handled; becoming hidden changes nothing.
        /// </summary>
        private void VideoPlayerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is not true) { return; }

            // The first showing fits the content; later showings keep the last viewport when asked to.
            if (_HasBeenVisible && PreserveViewportOnVisibilityChange)
            {
                // This restores the rectangle last tracked through the Viewport binding. If that
                // rectangle is empty, ZoomTo ignores it and the zoom stays as it is.
                ZoomTo(Viewport);
                return;
            }

            _HasBeenVisible = true;
            ZoomboxFitContent();
        }

        private void OnVideoPlayerUndocked(FitVideoToWindowMessage a)
        {
            ZoomboxFitContent();
        }

        /// <summary>
        /// Translates the element's property notifications for IsPaused and Volume into this
        /// control's IsPausedChanged and VolumeChanged events.
        /// </summary>
        private void MediaElementOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MediaElement.IsPaused))
                IsPausedChanged?.Invoke(this, EventArgs.Empty);
            if (e.PropertyName == nameof(MediaElement.Volume))
                VolumeChanged?.Invoke(this, new VolumeChangedEventArgs(MediaElement.Volume));
        }

        /// <summary>
        /// The fit is queued at ApplicationIdle so it runs after pending layout, when the Zoombox
        /// and its content have their final sizes. Animation is turned off only for the fit, so the
        /// view jumps straight to the fitted zoom.
        /// </summary>
        private void ZoomboxFitContent()
        {
            Dispatcher? dispatcher = Dispatcher;
            if (dispatcher == null)
            {
                return;
            }

            dispatcher.BeginInvoke(new Action(delegate
            {
                Zoombox.IsAnimated = false;
                Zoombox.FitToBounds();
                Zoombox.IsAnimated = true;
            }), DispatcherPriority.ApplicationIdle);
        }
        /// <summary>
        /// Unlike ZoomboxFitContent, this fits at once through a blocking Invoke and keeps the
        /// Zoombox's current animation setting.
        /// </summary>
        void IRecipient<FitToBoundsMessage>.Receive(FitToBoundsMessage message)
        {
            Zoombox.Dispatcher.Invoke(Zoombox.FitToBounds);
        }
        /// <summary>
        /// The position is taken relative to the MediaElement and truncated to whole pixels, for
        /// example (12.7, 3.2) becomes (12, 3).
        /// </summary>
        private void MediaElement_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (ViewModel != null)
            {
                var pos = e.GetPosition(MediaElement);
                ViewModel.MouseCoordinates = new System.Windows.Point((int)pos.X, (int)pos.Y);
            }
        }

        /// <summary>
        /// Capturing the mouse while the right button is held keeps move and release events coming
        /// even when the pointer leaves the element, and the coordinate readout is shown for that
        /// time.
        /// </summary>
        private void Zoombox_OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            if (sender is not FrameworkElement element)
            {
                return;
            }

            element.CaptureMouse();
            ViewModel.IsMouseCoordinatesVisible = true;
        }

        /// <summary>
        /// Releases the capture, hides the readout, and marks the event handled so the right-button
        /// release goes no further along its route.
        /// </summary>
        private void Zoombox_OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is not FrameworkElement element)
            {
                return;
            }

            if (ViewModel is null)
            {
                return;
            }

            element.ReleaseMouseCapture();
            ViewModel.IsMouseCoordinatesVisible = false;


            e.Handled = true;
        }

        /// <summary>
        /// Every open sends a user agent built from the assembly title and version.
        /// </summary>
        private void MediaElementMediaInitializing(object sender, MediaInitializingEventArgs e)
        {
            e.Configuration.PrivateOptions["user_agent"] =
                    $"{AssemblyEx.GetAssemblyTitle()}/{AssemblyEx.GetAssemblyVersion()}";

            // Headers are set only for http and https sources and removed for any other source. A
            // local file therefore gets no headers, whatever the configuration held before.
            if (e.MediaSource.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                e.MediaSource.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                e.Configuration.PrivateOptions["headers"] = Headers;
            }
            else
            {
                e.Configuration.PrivateOptions.Remove("headers");
            }

            // The forced input format is applied only when the view model has a video stream
            // selected.
            if (ViewModel?.VideoStream != null)
            {
                e.Configuration.ForcedInputFormat = ViewModel.ForcedFormat;
            }
        }



        private void MediaOpening(object sender, MediaOpeningEventArgs e)
        {
            // Streams are matched by the index stored in the view model. If the video index is not
            // in the media, the video options and the start-paused state are left unchanged.
            if (ViewModel != null && ViewModel.VideoStream != null && e.Info.Streams.TryGetValue(ViewModel.VideoStream!.Index, out var stream))
            {
                e.Options.VideoStream = stream;
                e.MediaCore.State.IsPausing = ViewModel.BeginPaused;
                // Frames that fall behind are dropped, and fast and parallel decoding and
                // rendering are turned on, only when a video stream was matched.
                e.Options.VideoSyncMethod = Norderio.Ffmpeg.VideoSyncMethod.Drop;
                e.Options.DecoderParams.EnableFastDecoding = true;
                e.Options.UseParallelDecoding = true;
                e.Options.UseParallelRendering = true;
            }

            // When no audio stream matches, audio is switched off by setting null rather than left
            // to the element's default choice.
            if (ViewModel != null && ViewModel.AudioStream != null && e.Info.Streams.TryGetValue(ViewModel.AudioStream!.Index, out var audioStream))
            {
                e.Options.AudioStream = audioStream;
            }
            else
            {
                e.Options.AudioStream = null;
            }

            e.Options.SubtitlesSource = ViewModel?.SubtitlesSource;

            e.Options.SubtitleBlockCache = 32;
        }

        /// <summary>
        /// Any IUseVideoPlayer data context is given this player. A context that is not a
        /// VideoPlayerViewModel clears ViewModel and stops playback without awaiting the result.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is IUseVideoPlayer player)
            {
                player.RegisterVideoPlayer(this);
            }

            ViewModel = e.NewValue as VideoPlayerViewModel;
            if (ViewModel != null) { return; }

            Stop();
        }

        public bool IsPaused => MediaElement.IsPaused;
        public double Volume => MediaElement.Volume;

        /// <summary>
        /// Reopens the current media, which runs the MediaChanging handler and picks up changed
        /// stream choices from the view model.
        /// </summary>
        public ConfiguredTaskAwaitable<bool> MediaUpdated()
        {
            return MediaElement.ChangeMedia();
        }

        /// <summary>
        /// Raises CurrentFrameChanged for each rendered audio block with its start time in seconds
        /// and its presentation time. Nothing is raised while a seek is in flight or when no audio
        /// stream is selected.
        /// </summary>
        private void MediaElementOnRenderingAudio(object sender, RenderingAudioEventArgs e)
        {
            var audioStream = ViewModel?.AudioStream;
            if (audioStream == null) { return; }

            if (IsSeeking) { return; }

            var startTime = e.StartTime;

            var audioFrameData = new AudioFrameData(startTime.TotalSeconds, e.PresentationTime, audioStream);
            var handler = CurrentFrameChanged;
            if (handler == null) { return; }

            handler(this, new FrameEventArgs(audioFrameData));
        }

        private void MediaElementPositionChanged(object sender, PositionChangedEventArgs e)
        {
            var handler = PositionChanged;
            if (handler == null) { return; }

            handler(this, e);
        }

        /// <summary>
        /// The video counterpart of the audio handler. It casts the picture number to int, uses the
        /// display string of the picture type and stamps the current seek id.
        /// </summary>
        private void MediaElementOnRenderingVideo(object sender, RenderingVideoEventArgs e)
        {
            var videoStream = ViewModel?.VideoStream;
            if (videoStream == null) { return; }

            if (IsSeeking) { return; }

            var startTime = e.StartTime;
            var videoFrameData = new VideoFrameData(startTime.TotalSeconds, (int)e.PictureNumber, e.PresentationTime, e.PacketPosition, e.PictureType.GetDisplayString(), videoStream, this._SeekId);
            var handler = CurrentFrameChanged;
            if (handler == null) { return; }

            handler(this, new FrameEventArgs(videoFrameData));
        }

        #region Networking Playback

        /// <summary>
        /// Headers are cleared for local files so a previous remote stream's headers are not kept.
        /// </summary>
        public async Task<bool> OpenVideo(FileInfo file)
        {
            ArgumentNullException.ThrowIfNull(file);

            Headers = null;

            return await OpenVideo(new Uri(file.FullName)).ConfigureAwait(true);
        }

        public async Task<bool> OpenVideo(RemoteStream remoteStream)
        {
            Headers = remoteStream.Headers;

            return await OpenVideo(remoteStream.Source).ConfigureAwait(true);
        }

        /// <summary>
        /// A fresh seek id is taken first, then any open media is closed before the new source is
        /// opened.
        /// </summary>
        private async Task<bool> OpenVideo(Uri source)
        {
            _SeekId = Guid.NewGuid();

            await Stop();

            return await MediaElement.Open(source);
        }

        #endregion

        public bool IsPlayingAudio => MediaElement.AudioStreamIndex >= 0;

        public ConfiguredTaskAwaitable<bool> Play()
        {
            return MediaElement.Play();
        }

        public ConfiguredTaskAwaitable<bool> Pause()
        {
            return MediaElement.Pause();
        }

        /// <summary>
        /// Close is called only when media info exists. Otherwise an already completed false result
        /// is returned.
        /// </summary>
        public ConfiguredTaskAwaitable<bool> Stop()
        {
            if (MediaElement.MediaInfo != null)
            {
                return MediaElement.Close();
            }

            return Task.FromResult(false).ConfigureAwait(true);
        }

        /// <summary>
        /// Saves the paused state, raises the seek counter, seeks, resumes playback if it was
        /// playing before, and lowers the counter in finally, even when the seek throws.
        /// </summary>
        public async Task<bool> Seek(TimeSpan timePosition, bool seekExact)
        {
            _SeekId = Guid.NewGuid();

            var wasPaused = IsPaused;

            try
            {
                IsSeeking = true;

                var subtitleDelay = MediaElement.MediaInfo?.StartTime;
                // A positive media start time is added to the request, for example a start time of
                // 1.5 s turns a request for 10 s into 11.5 s.
                if (subtitleDelay != null && subtitleDelay.GetValueOrDefault().TotalSeconds > 0)
                {
                    timePosition += subtitleDelay.GetValueOrDefault();
                }

                // An exact request uses Seek; otherwise Scrub is used.
                bool seekResult = seekExact
                    ? await MediaElement.Seek(timePosition)
                    : await MediaElement.Scrub(timePosition);

                if (!wasPaused) { await MediaElement.Play(); }

                return seekResult;
            }
            finally
            {
                IsSeeking = false;
            }
        }

        /// <summary>
        /// Byte-offset seeking: the player here positions by media time only, so byte seeks are refused.
        /// </summary>
        public Task<bool> Seek(long bytePosition, long? prevKeyPosition = null) =>
            throw new NotSupportedException("The player seeks by media time only; byte-offset seeking is not available.");

        /// <summary>
        /// Runs on the UI thread. With an override the ratio is scaled by override over frame rate,
        /// for example 30 / 25 × 2 gives 2.4. Without an override, the null result falls to the ??
        /// branch and the plain ratio is used.
        /// </summary>
        public void SetSpeedRatio(double ratio, double? framerateOverride)
        {
            Dispatcher.Invoke(() =>
            {
                var mediaElement = MediaElement;
                var overriddenRatio = framerateOverride / MediaElement.VideoFrameRate * ratio ?? 1 * ratio;

                mediaElement.SpeedRatio = overriddenRatio;

                double volume;
                // Speeds above 1 are muted. At exactly 1 with no held volume, the current volume
                // is kept; otherwise the held volume comes back. SetVolume does not overwrite
                // HoldVolume away from speed 1, so muting does not lose it.
                if (MediaElement.SpeedRatio > 1)
                    volume = 0;
                else if (double.Abs(HoldVolume - 0) < double.Epsilon && MediaElement.SpeedRatio == 1)
                    volume = MediaElement.Volume;
                else
                    volume = HoldVolume;

                SetVolume(volume);
            });
        }

        /// <summary>
        /// Set the system volume of the media element.
        /// </summary>
        /// <param name="volumePercentage">New volume between 0 and 1.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void SetVolume(double volumePercentage)
        {
            // Values outside 0 to 1 are rejected on the calling thread before anything is
            // dispatched.
            if (volumePercentage is > 1 or < 0)
                throw new ArgumentOutOfRangeException(nameof(volumePercentage), "Should be between 0 and 1");

            Dispatcher.Invoke(() =>
            {
                if (MediaElement.SpeedRatio == 1)
                {
                    HoldVolume = volumePercentage;
                }

                MediaElement.Volume = volumePercentage;
                // A volume of exactly 0 also sets IsMuted, and any other value clears it.
                MediaElement.IsMuted = double.Abs(volumePercentage - 0) < double.Epsilon;
            });
        }
        #endregion

        /// <summary>
        /// Fits the zoom without animation, then renders _content at its actual size at 96 DPI. The
        /// zoom stays fitted after the capture.
        /// </summary>
        public RenderTargetBitmap CaptureImage()
        {
            return Dispatcher.Invoke<RenderTargetBitmap>(() =>
            {
                Zoombox.IsAnimated = false;
                Zoombox.ZoomTo(ZoomboxView.Fit);

                Zoombox.IsAnimated = true;

                var image = new RenderTargetBitmap((int)_content.ActualWidth, (int)_content.ActualHeight, 96.0, 96.0, PixelFormats.Pbgra32);

                image.Render(_content);

                return image;

            });
        }

        enum ZoomDirection { In, Out }

        private void ZoomInButtonClick(object sender, RoutedEventArgs e)
        {
            Zoombox.Scale = GetNextZoomSizeMultipleOfOneHundred(Zoombox.Scale, ZoomDirection.In);
        }

        /// <summary>
        /// Zooming out at scale 1 or below returns the scale unchanged. Otherwise the cast takes
        /// the integer part before the arithmetic, so 2.7 zoomed in becomes 3 and zoomed out
        /// becomes 1. The result never drops below 1, so 0.5 zoomed in also becomes 1.
        /// </summary>
        private static double GetNextZoomSizeMultipleOfOneHundred(double scale, ZoomDirection zoomDirection)
        {
            switch (zoomDirection)
            {
                case ZoomDirection.Out:
                    if (scale <= 1)
                        return scale;
                    break;
            }

            var sign = zoomDirection == ZoomDirection.In ? 1 : -1;
            int round = (int)scale * 100 / 100;
            return Math.Max(1, round + sign);
        }

        private void ZoomOutButtonClick(object sender, RoutedEventArgs e)
        {
            Zoombox.Scale = GetNextZoomSizeMultipleOfOneHundred(Zoombox.Scale, ZoomDirection.Out);
        }
    }
}

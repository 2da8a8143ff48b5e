/*
 * A view model that holds the chosen audio, video and subtitle streams of a media file and mirrors
 * the state of a registered video player to the view. The stream setters check the stream kind and
 * then raise change notifications for the availability flags that depend on them.
 * RegisterVideoPlayer stores the player, passes it to _RegisteredVideoPlayer through TrySetResult,
 * and subscribes to its frame, audio-seek, volume, position and pause events.
 * UnregisterVideoPlayer replaces that completion source and removes the same handlers, so it may
 * run only once a player is registered.
 */
using System.IO;
using System.Windows.Media.Imaging;
using Norderio.Investigate.Player.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    #region Private Fields

    public event EventHandler<FrameEventArgs>? CurrentFrameChanged;
    public event EventHandler<PositionChangedEventArgs>? PositionChanged;
    private readonly ILogger<VideoPlayerViewModel> _Logger;
    [ObservableProperty] private PlaybackSpeed _VideoSpeed;
    private readonly IWriteableOptions<InterrogateSettings> _Settings;
    private readonly IStreamingLocator _StreamingLocator;
    private INPUT.Lib.Models.Stream? _VideoStream;
    private INPUT.Lib.Models.Stream? _AudioStream;
    [ObservableProperty] private INPUT.Lib.Models.Stream? _StreamingStream;
    private string? _SubtitlesSource;
    [ObservableProperty] private System.Windows.Point _MouseCoordinates;
    [ObservableProperty] private bool _IsMouseCoordinatesVisible;
    private VideoFileInfo? _File;
    [ObservableProperty] private double _ProgressPercent;
    /// <summary>
    /// This is a counter rather than a flag. Each true assignment adds one and each false subtracts
    /// one, so the model stays backwards until every request is released. For example, true, true,
    /// false leaves 1, which still reads as backwards.
    /// </summary>
    private int _IsPlayingBackwardCount;
    [ObservableProperty] private AudioVisual _AudioVisual;

    /// <summary>
    /// Changing IsDoubleHeight also raises a change notification for DisplayHeight.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(DisplayHeight))]
    private bool _IsDoubleHeight;

    private bool _LoopPlayback;
    private BitmapSource? _FrameImage;

    #endregion

    #region Commands

    #endregion

    #region Video specific

    public string? SubtitlesSource
    {
        get { return _SubtitlesSource; }
        set
        {
            // HasSubtitles depends on this value, so it is re-notified only when SetProperty
            // reports a real change.
            if (SetProperty(ref _SubtitlesSource, value))
                OnPropertyChanged(nameof(HasSubtitles));
        }
    }

    public bool HasSubtitles
    {
        get
        {
            // An external subtitle source wins. Otherwise any stream in the file metadata flagged
            // as a subtitle counts, and a missing file or stream list gives false.
            if (SubtitlesSource is not null)

                return true;

            return File?.Metadata.Streams?.Any(s => s.Types.HasFlag(StreamTypes.Subtitle)) ??
                   false;
        }
    }

    /// <summary>
    ///     This overrides the auto-detected type to determine which ffplay demuxer to use.
    /// </summary>
    public string? ForcedFormat
    {
        get
        {
            // With no file loaded there is no detected codec, so no format is forced.
            if (File is null)
            {
                return null;
            }

            return File.Metadata.AutoDetectedCodec.GetValue();
        }
    }

    /// <summary>
    ///     There can be multiple stream of audio and video in a file, so this indicated which one the users is interest in
    ///     playing.
    /// </summary>
    public INPUT.Lib.Models.Stream? VideoStream
    {
        get { return _VideoStream; }
        set
        {
            // Null is allowed and clears the selection. A non-video stream throws before any state
            // changes.
            if (value is not null)
            {
                if (!value.IsVideo)
                    throw new ArgumentException("Video stream is not a video stream!", nameof(value));
            }

            // The dependent flags are raised only when the value actually changes.
            if (SetProperty(ref _VideoStream, value))
            {
                OnPropertyChanged(nameof(IsVideoAvailable));
                OnPropertyChanged(nameof(IsAudioOnly));
                OnPropertyChanged(nameof(VideoStream));
            }
        }
    }

    private VideoFileInfo? File
    {
        get { return _File; }
        set
        {
            if (SetProperty(ref _File, value)) OnPropertyChanged(nameof(File));
        }
    }

    private IVideoPlayer Player { get; set; }

    #endregion

    /// <summary>
    /// This is true only with audio and no video. For example, an audio stream set and VideoStream
    /// null gives true.
    /// </summary>
    public bool IsAudioOnly => AudioStream is not null && VideoStream is null;

    public bool IsVideoAvailable => VideoStream is not null;

    public bool IsAudioAvailable => AudioStream is not null;

    /// <summary>
    /// Whether newly opened media starts paused.
    /// </summary>
    public bool BeginPaused { get; set; } = true;

    /// <summary>
    /// This is null while no player is registered.
    /// </summary>
    public bool? IsPlayingAudio => Player?.IsPlayingAudio;

    public INPUT.Lib.Models.Stream? AudioStream
    {
        get { return _AudioStream; }
        set
        {
            if (value is not null)
            {
                if (!value.IsAudio)
                    throw new ArgumentException("Audio stream is not an audio stream!", nameof(value));
            }

            if (SetProperty(ref _AudioStream, value))
            {
                OnPropertyChanged(nameof(IsAudioAvailable));
                OnPropertyChanged(nameof(IsAudioOnly));
                OnPropertyChanged(nameof(AudioStream));
            }
        }
    }

    public bool IsPlayingBackwards
    {
        get => _IsPlayingBackwardCount > 0;
        set
        {
            // The interlocked add keeps concurrent updates from losing counts.
            Interlocked.Add(ref _IsPlayingBackwardCount, value
                ? +1
                : -1);
            OnPropertyChanged(nameof(IsPlayingBackwards));
        }
    }

    void IUseVideoPlayer.RegisterVideoPlayer(IVideoPlayer player)
    {
        // Registering the same player again does nothing, which prevents duplicate event
        // subscriptions.
        if (player == Player)
            return;

        // A different player replaces the old one, and the old player's events are unhooked first
        // so they stop reaching this model.
        if (Player is not null)
        {
            _Logger.LogWarning("Video Player re-registered?");
            UnregisterVideoPlayer();
        }

        // This assigns Player and hands it to the pending completion in one step. TrySetResult
        // leaves an already completed source unchanged.
        _RegisteredVideoPlayer.TrySetResult(Player = player);

        Player.CurrentFrameChanged += PlayerOnCurrentFrameChanged;
        Player.AudioSeekCompleted += PlayerAudioSeekCompleted;
        Player.VolumeChanged += PlayerOnIsVolumeChanged;
        Player.PositionChanged += PlayerPositionChanged;
        Player.IsPausedChanged += PlayerOnIsPausedChanged;
    }

    private void UnregisterVideoPlayer()
    {
        if (Player is null)
        {
            // Without a player there are no handlers to remove.
            throw new InvalidOperationException("should be called *after* video player registration");
        }

        // A fresh completion source lets later waiters wait for the next player instead of
        // receiving the one being removed.
        _RegisteredVideoPlayer = new();
        Player.CurrentFrameChanged -= PlayerOnCurrentFrameChanged;
        Player.AudioSeekCompleted -= PlayerAudioSeekCompleted;
        Player.VolumeChanged -= PlayerOnIsVolumeChanged;
        Player.PositionChanged -= PlayerPositionChanged;
        Player.IsPausedChanged -= PlayerOnIsPausedChanged;
    }

    /// <summary>
    /// Any volume event refreshes both Volume and IsMuted.
    /// </summary>
    private void PlayerOnIsVolumeChanged(object? sender, VolumeChangedEventArgs e)
    {
        OnPropertyChanged(nameof(Volume));
        OnPropertyChanged(nameof(IsMuted));
    }

    private void PlayerAudioSeekCompleted(object? sender, AudioFrameData e)
    {
        // Without a video stream, a finished audio seek is reported as a frame change, with the
        // audio data wrapped in the frame event args.
        if (IsAudioOnly)
        {
            PlayerOnCurrentFrameChanged(this, new(e));
        }
    }
}

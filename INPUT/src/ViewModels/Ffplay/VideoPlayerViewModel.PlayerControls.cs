/*
 * Player controls for a media view model: it forwards player events, works out duration and
 * display height, cycles video streams and playback speeds, keeps the volume in persisted
 * settings, and seeks the player. A player handle is reached only by awaiting a task source, so a
 * seek waits until that source is completed. Switching streams or programs captures the current
 * stream index and position, reopens the file through Open, then seeks back. Video streams take
 * priority over audio streams when picking the stream whose frames and index count as current.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using Norderio.Investigate.Player.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Models;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels.Cases;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Logging;

namespace INPUT.ViewModels.Ffplay;

public partial class VideoPlayerViewModel : ObservableRecipient, IUseVideoPlayer
{
    /// <summary>
    /// GetPlayer hands out this source's task, so every seek suspends until the source gets a
    /// result.
    /// </summary>
    private TaskCompletionSource<IVideoPlayer> _RegisteredVideoPlayer = new();

    [ObservableProperty] private bool _HideSubtitles = true;
    [ObservableProperty] private ScalingMode _ScalingMode = ScalingMode.Smooth;

    public VideoPlayerViewModel(IMessenger messenger, IWriteableOptions<INPUT.Views.Interrogate.InterrogateSettings> settings, IStreamingLocator streamingLocator, ILogger<VideoPlayerViewModel> logger) : base(messenger)
    {
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _StreamingLocator = streamingLocator ?? throw new ArgumentNullException(nameof(streamingLocator));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    private void PlayerOnIsPausedChanged(object? sender, EventArgs e)
    {
        OnPropertyChanged(nameof(IsPaused));
    }

    private void PlayerPositionChanged(object? sender, PositionChangedEventArgs e)
    {
        PositionChanged?.Invoke(this, e);
    }

    private void PlayerOnCurrentFrameChanged(object? sender, FrameEventArgs e)
    {
        // Only frames from the current stream are forwarded: the video stream if set, else the
        // audio stream.
        if (e.FrameData.StreamIndex == GetCurrentStreamIndex())
        {
            CurrentFrameChanged?.Invoke(this, e);
        }
    }

    private Task<IVideoPlayer> GetPlayer()
    {
        return _RegisteredVideoPlayer.Task;
    }

    public double? GetDuration()
    {
        // A stream is used only when its duration is positive; otherwise the code falls through to
        // the metadata checks below.
        var stream = VideoStream ?? AudioStream ?? StreamingStream;
        if (stream is not null && stream.Duration > 0d)
        {
            return stream.Duration;
        }

        if (File?.Metadata.SeekMode == SeekMode.Bytes)
        {
            return 100;
        }

        if (File?.Metadata.Format?.Duration is { } duration)
        {
            return Convert.ToDouble(duration);
        }

        return null;
    }

    public bool IsPaused => Player?.IsPaused ?? false;

    public bool IsSpedUp => VideoSpeed != PlaybackSpeed.Normal;

    [RelayCommand]
    private void SetScaling(ScalingMode mode) => ScalingMode = mode;

    [RelayCommand]
    private void SetAudioVisual(AudioVisual mode) => AudioVisual = mode;

    public bool LoopPlayback
    {
        get => _LoopPlayback;
        set => SetProperty(ref _LoopPlayback, value);
    }

    public int DisplayHeight
    {
        get
        {
            var stream = VideoStream;

            if (stream is not null)
            {
                // For example, a 540-pixel stream in double-height mode reports 1080; with no
                // video stream the height is 0.
                return IsDoubleHeight ? stream.Height * 2 : stream.Height;
            }

            return 0;
        }
    }

    public BitmapSource? FrameImage
    {
        get => _FrameImage;
        set => SetProperty(ref _FrameImage, value);
    }

    [RelayCommand]
    private Task FitContent()
    {
        Messenger.Send(new FitToBoundsMessage(this));
        return Task.CompletedTask;
    }

    public async Task<bool> InitAsync(VideoFileInfo fileInfo, int? selectedStreamIndex, double? inputFrameRate, CancellationToken token)
    {
        if (await Open(fileInfo, selectedStreamIndex, inputFrameRate, token))
        {
            // The stored position resumes playback; a file without one starts at 0.
            SeekToPosition(File!.Metadata.Position ?? 0);
            return true;
        }

        return false;
    }

    public async Task CycleVideo()
    {
        if (File is null)
        {
            return;
        }

        var streams = File.Metadata.Streams;
        // Read before VideoStream changes, so Open gets the stream that was showing, not the new
        // choice.
        var oldStream = GetCurrentStreamIndex();

        // With a video stream selected, the next one is chosen in a wrap-around order; with none
        // selected, one is picked only if exactly one video stream exists.
        if (VideoStream is not null)
        {
            VideoStream = CycleStreams(streams, VideoStream.Index, s => s.IsVideo);
        }
        else if (File.Metadata.Streams.Count(s => s.IsVideo) == 1)
        {
            VideoStream = streams.FirstOrDefault(s => s.IsVideo);
        }

        // Captured before reopening so playback can return to the same point afterwards.
        var position = File.Metadata.Position;
        await Open(File, oldStream, null);
        if (position is not null)
        {
            SeekToPosition(position.Value);
        }
    }

    private static Stream CycleStreams(IEnumerable<Stream> streams, int currentIndex, Func<Stream, bool> streamSelector)
    {
        var filtered = streams is null ? Array.Empty<Stream>() : streams.Where(streamSelector).ToArray();

        // Single throws if the current index is not among the filtered streams, or appears more
        // than once.
        var current = filtered.Single(s => s.Index == currentIndex);
        // For example, with video streams at indexes 0, 2 and 5 and the current one at 5: its
        // position is 2, and (2 + 1) % 3 = 0 gives the stream at index 0.
        var nextIndex = (Array.IndexOf(filtered, current) + 1) % filtered.Length;
        return filtered[nextIndex];
    }

    public async Task CycleProgram()
    {
        if (File is null)
        {
            return;
        }

        var oldStream = GetCurrentStreamIndex();

        // Raises a change notification for File before the same file is reopened with the previous
        // stream index.
        OnPropertyChanged(nameof(File));
        await Open(File, oldStream, null);
    }

    public bool IsMuted => Math.Abs(Volume - 0d) < double.Epsilon;

    public double Volume
    {
        get
        {
            // Read from settings, so the volume survives without any player.
            return _Settings.CurrentValue.AudioVolume;
        }
        set
        {
            // The new volume is saved to settings before it is applied to a player, if one exists,
            // and before listeners are notified.
            _Settings.Update(s => s.AudioVolume = value);
            Player?.SetVolume(value);
            OnPropertyChanged(nameof(Volume));
        }
    }

    public void IncreasePlaybackSpeed()
    {
        var speeds = Enum.GetValues<PlaybackSpeed>();
        // Enum.GetValues orders values by their numeric value; if the speed is not found, the
        // index resets to 0, so the next speed is the second value.
        var index = Array.IndexOf(speeds, VideoSpeed);
        if (index < 0 || index >= speeds.Length)
        {
            index = 0;
        }

        index++;
        // Wraps from the fastest speed back to the first, for example index 2 + 1 = 3, and 3 % 3 =
        // 0 with three speeds.
        index %= speeds.Length;

        VideoSpeed = speeds[index];
    }

    /// <summary>
    /// A sped-up player goes back to normal speed; one at normal speed steps up.
    /// </summary>
    public Task ToggleSpeedAsync()
    {
        if (IsSpedUp)
            VideoSpeed = PlaybackSpeed.Normal;
        else
            IncreasePlaybackSpeed();
        return Task.CompletedTask;
    }

    public async Task SeekToPosition(double position)
    {
        if (File is null)
        {
            return;
        }

        // Stored before awaiting the player, so the metadata shows the target position even while
        // the seek waits.
        File.Metadata.Position = position;
        var player = await GetPlayer();
        // Seconds become whole milliseconds: 12.3456 s gives 12345.6, which Convert.ToInt64 rounds
        // to 12346.
        await player.Seek(TimeSpan.FromMilliseconds(Convert.ToInt64(position * 1000)), true);
    }

    public int? GetCurrentStreamIndex()
    {
        var streams = VideoStream;
        if (streams is not null)
        {
            return streams.Index;
        }

        streams = AudioStream;
        if (streams is not null)
        {
            return streams.Index;
        }

        return null;
    }
}

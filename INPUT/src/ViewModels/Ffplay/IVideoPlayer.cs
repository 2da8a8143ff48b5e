/*
 * Contract for a video player that opens either a local file or a remote stream, then plays,
 * pauses, stops, and seeks by time or by byte offset. Play, Pause, Stop and MediaUpdated return
 * ConfiguredTaskAwaitable, so whether the await resumes on the captured context is fixed by the
 * implementation and not by the caller. Frame, position, pause, volume and audio-seek changes are
 * reported through events.
 */
using System.Runtime.CompilerServices;
using Norderio.Investigate.Player.Common;
using INPUT.Lib.Models.Framing;
using System.IO;

namespace INPUT.ViewModels.Ffplay;

public interface IVideoPlayer
{
    event EventHandler<FrameEventArgs> CurrentFrameChanged;
    event EventHandler<PositionChangedEventArgs> PositionChanged;
    event EventHandler IsPausedChanged;
    event EventHandler<VolumeChangedEventArgs> VolumeChanged;
    event EventHandler<AudioFrameData> AudioSeekCompleted;

    Task<bool> OpenVideo(FileInfo file);

    Task<bool> OpenVideo(RemoteStream remoteStream);

    ConfiguredTaskAwaitable<bool> Play();

    ConfiguredTaskAwaitable<bool> Pause();

    ConfiguredTaskAwaitable<bool> Stop();

    Task<bool> Seek(TimeSpan timePosition, bool seekExact);

    Task<bool> Seek(long bytePosition, long? prevKeyPosition = null);

    void SetSpeedRatio(double ratio, double? framerateOverride);

    void SetVolume(double volumePercentage);

    bool IsPaused { get; }

    ConfiguredTaskAwaitable<bool> MediaUpdated();

    bool IsPlayingAudio { get; }
}

using System.IO;
using System.Runtime.CompilerServices;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Ffplay;
using Norderio.Investigate.Player.Common;

namespace INPUT.Tests;

/// <summary>
/// The seek and position rules the interrogate player applies for a file's seek mode.
/// </summary>
public class InterrogatePlayerTests
{
    /// <summary>
    /// Records which Seek overload the frame-based seek calls; every other member throws, so any
    /// other call fails the test.
    /// </summary>
    private sealed class RecordingPlayer : IVideoPlayer
    {
        public List<string> Calls { get; } = [];

        /// <summary>
        /// The events are never raised, so add and remove do nothing.
        /// </summary>
        public event EventHandler<FrameEventArgs>? CurrentFrameChanged { add { } remove { } }
        public event EventHandler<PositionChangedEventArgs>? PositionChanged { add { } remove { } }
        public event EventHandler? IsPausedChanged { add { } remove { } }
        public event EventHandler<VolumeChangedEventArgs>? VolumeChanged { add { } remove { } }
        public event EventHandler<AudioFrameData>? AudioSeekCompleted { add { } remove { } }

        public Task<bool> Seek(TimeSpan timePosition, bool seekExact)
        {
            Calls.Add($"time {timePosition.TotalSeconds} {seekExact}");
            return Task.FromResult(true);
        }

        public Task<bool> Seek(long bytePosition, long? prevKeyPosition = null)
        {
            Calls.Add($"bytes {bytePosition} {prevKeyPosition}");
            return Task.FromResult(true);
        }

        public Task<bool> OpenVideo(FileInfo file) => throw new NotImplementedException();
        public Task<bool> OpenVideo(RemoteStream remoteStream) => throw new NotImplementedException();
        public ConfiguredTaskAwaitable<bool> Play() => throw new NotImplementedException();
        public ConfiguredTaskAwaitable<bool> Pause() => throw new NotImplementedException();
        public ConfiguredTaskAwaitable<bool> Stop() => throw new NotImplementedException();
        public void SetSpeedRatio(double ratio, double? framerateOverride) => throw new NotImplementedException();
        public void SetVolume(double volumePercentage) => throw new NotImplementedException();
        public bool IsPaused => true;
        public ConfiguredTaskAwaitable<bool> MediaUpdated() => throw new NotImplementedException();
        public bool IsPlayingAudio => false;
    }

    [Fact]
    public async Task Seek_UsesTimeOrByteOffsetByMode_AndRefusesWhatTheModeLacks()
    {
        var player = new RecordingPlayer();
        var keyFrame = new Frame { BytePosition = 1000 };
        var frame = new Frame { BytePosition = 4096, AdjustedTimePosition = 2.5 };

        // Time mode seeks exactly to AdjustedTimePosition; Bytes mode seeks to the frame's byte
        // offset, with the key frame's offset as the previous key.
        Assert.True(await player.Seek(frame, keyFrame, SeekMode.Time));
        Assert.True(await player.Seek(frame, keyFrame, SeekMode.Bytes));
        Assert.Equal(["time 2.5 True", "bytes 4096 1000"], player.Calls);

        // A frame with no time can't be seeked in Time mode, and Unknown mode is refused even for
        // a complete frame.
        await Assert.ThrowsAsync<ArgumentException>(() => player.Seek(new Frame { BytePosition = 1 }, keyFrame, SeekMode.Time));
        await Assert.ThrowsAsync<ArgumentException>(() => player.Seek(frame, keyFrame, SeekMode.Unknown));
    }

    [Fact]
    public void GetPosition_CountsFromStreamStart_AndGivesNoTimeForByteSeekedFiles()
    {
        // A position of 12.5 s with playback starting at 2.5 s gives 10 s from the stream start.
        var state = new MediaEngineState { PlaybackStartTime = TimeSpan.FromSeconds(2.5) };
        var args = new PositionChangedEventArgs(state, TimeSpan.Zero, TimeSpan.FromSeconds(12.5));

        // Only a format with a duration gives a position; without one GetPosition returns null.
        var timed = new VideoFileInfo(new FfmpegMetadata { Format = new Format { Duration = 60 } }, null!);
        var byteSeeked = new VideoFileInfo(new FfmpegMetadata { Format = new Format() }, null!);

        Assert.Equal(10, args.GetPosition(timed));
        Assert.Null(args.GetPosition(byteSeeked));
    }
}

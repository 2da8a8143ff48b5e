using System.Diagnostics;
using Norderio.Ffmpeg.Util;
using Norderio.Investigate.Player.Common;

namespace Norderio.Investigate.Player.Tests;

/// <summary>
/// The player's engine on a 2 s clip made by the test: 320x240 mpeg4 at 25 fps, a key frame every
/// 10 frames (0, 0.4, 0.8 … s), and an aac track.
/// </summary>
public class MediaEngineTests : IDisposable
{
    /// <summary>
    /// Static and lazy: the clip is made once per test run and shared by every test instance.
    /// </summary>
    private static readonly Lazy<string> _Clip = new(() =>
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("player-tests").FullName, "clip.mp4");
        // -g 10 puts a key frame every 0.4 s, -bf 0 keeps decode order equal to display order, and
        // -shortest ends both tracks at 2 s.
        Ffmpeg("-v error -y -f lavfi -i testsrc=duration=2:size=320x240:rate=25 -f lavfi -i sine=duration=2 " +
               $"-c:v mpeg4 -g 10 -bf 0 -c:a aac -shortest \"{file}\"");
        return file;
    });

    private readonly MediaEngine _Engine = new();
    private readonly List<RenderingVideoEventArgs> _Shown = [];

    public MediaEngineTests() => _Engine.RenderingVideo += (_, e) => _Shown.Add(e);

    public void Dispose() => _Engine.Dispose();

    private static byte[] Ffmpeg(string arguments)
    {
        // Standard output is read to its end before WaitForExit; a full pipe would otherwise stall
        // ffmpeg.
        using var process = Process.Start(new ProcessStartInfo("ffmpeg", arguments) { RedirectStandardOutput = true })!;
        using var output = new MemoryStream();
        process.StandardOutput.BaseStream.CopyTo(output);
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output.ToArray();
    }

    [Fact]
    public async Task OpeningShowsTheFirstDecodedPicturePaused()
    {
        Assert.True(await _Engine.Open(_Clip.Value));

        // The reference frame is raw bgra, 320 × 240 × 4 = 307200 bytes.
        var expected = Ffmpeg($"-v error -i \"{_Clip.Value}\" -frames:v 1 -pix_fmt bgra -f rawvideo -");
        var shown = Assert.Single(_Shown);
        Assert.Equal((320, 240, 0L, TimeSpan.Zero), (shown.Width, shown.Height, shown.PictureNumber, shown.StartTime));
        // A mean byte difference below 4 allows for rounding in the colour conversion.
        Assert.True(expected.Zip(shown.Bitmap, (a, b) => Math.Abs(a - b)).Average() < 4);
        Assert.True(_Engine.IsPaused);
        Assert.Equal(25, _Engine.VideoFrameRate);
        // Video is the first input, so the aac track is stream 1.
        Assert.Equal(1, _Engine.State.AudioStreamIndex);
    }

    [Fact]
    public async Task OpeningAMissingFileFails()
    {
        Assert.False(await _Engine.Open(Path.Combine(Path.GetTempPath(), "no-such-clip.mp4")));
        Assert.Null(_Engine.MediaInfo);
    }

    [Fact]
    public async Task SeekShowsTheFrameAtTheTimeAndStepsOnFromIt()
    {
        await _Engine.Open(_Clip.Value);
        var positions = new List<TimeSpan>();
        _Engine.PositionChanged += (_, e) => positions.Add(e.Position);

        Assert.True(await _Engine.Seek(TimeSpan.FromSeconds(1.01)));
        // 1.01 s falls inside picture 25, which starts at 25 × 0.04 s = 1 s.
        Assert.Equal((TimeSpan.FromSeconds(1), 25L), (_Engine.Position, _Shown[^1].PictureNumber));

        Assert.True(await _Engine.StepForward());
        // One step is one frame, 0.04 s at 25 fps.
        Assert.Equal((TimeSpan.FromSeconds(1.04), 26L), (_Engine.Position, _Shown[^1].PictureNumber));
        Assert.Equal([TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1.04)], positions);

        // Past the end the last frame stays, and there is no step after it.
        Assert.True(await _Engine.Seek(TimeSpan.FromSeconds(5)));
        // 50 frames in 2 s, so the last one, picture 49, starts at 1.96 s.
        Assert.Equal(TimeSpan.FromSeconds(1.96), _Engine.Position);
        Assert.False(await _Engine.StepForward());
    }

    [Fact]
    public async Task ChangeMediaReopensWithTheChosenStreamsAtTheShownPosition()
    {
        await _Engine.Open(_Clip.Value);
        await _Engine.Seek(TimeSpan.FromSeconds(1.2));
        // Clearing the audio stream in the options makes the reopened engine report index -1.
        _Engine.MediaChanging += (_, e) => e.Options.AudioStream = null;

        Assert.True(await _Engine.ChangeMedia());

        Assert.Equal((TimeSpan.FromSeconds(1.2), -1), (_Engine.Position, _Engine.State.AudioStreamIndex));
    }

    [Fact]
    public async Task ScrubLandsOnTheKeyFrameBeforeTheTime()
    {
        await _Engine.Open(_Clip.Value);

        Assert.True(await _Engine.Scrub(TimeSpan.FromSeconds(1.1)));

        // Key frames fall at 0.8 s and 1.2 s, so 1.1 s lands on the one at 0.8 s.
        Assert.Equal((TimeSpan.FromSeconds(0.8), PictureType.I), (_Engine.Position, _Shown[^1].PictureType));
    }

    [Fact]
    public async Task PlayAdvancesAtThePlayRateAndPauseKeepsTheNextFrame()
    {
        await _Engine.Open(_Clip.Value);
        _Engine.SpeedRatio = 4;

        var clock = Stopwatch.StartNew();
        Assert.True(await _Engine.Play());
        await Task.Delay(250);
        Assert.True(await _Engine.Pause());
        var elapsed = clock.Elapsed;

        // Four seconds of media a second: about 1 s in 250 ms, never more than the clock allows.
        Assert.InRange(_Engine.Position.TotalSeconds, 0.4, elapsed.TotalSeconds * 4 + 0.04);
        Assert.True(_Engine.IsPaused);
        var paused = _Engine.Position;
        await Task.Delay(100);
        Assert.Equal(paused, _Engine.Position);

        // The frame decoded while waiting to be shown is the next step, not lost.
        await _Engine.StepForward();
        Assert.Equal(paused + TimeSpan.FromSeconds(0.04), _Engine.Position);
    }
}

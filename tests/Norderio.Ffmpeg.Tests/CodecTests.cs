using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Parsing;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Swscale;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Ffmpeg.Tests;

public class CodecTests
{
    [Fact]
    public void DecodesTheVideoFrames()
    {
        using var context = new FormatContext(Clip.File);

        var frames = context.Decode(0).Select(f => (f.Width, f.Height, f.IsKeyFrame, f.Pts)).ToList();

        // 2 s at 25 fps gives 50 frames.
        Assert.Equal(50, frames.Count);
        Assert.All(frames, f => Assert.Equal((320, 240), (f.Width, f.Height)));
        Assert.Equal(5, frames.Count(f => f.IsKeyFrame));
        // 25 fps in the mp4 time base of 1/12800: one frame every 512 ticks.
        Assert.Equal(Enumerable.Range(0, 50).Select(i => i * 512L), frames.Select(f => f.Pts));
    }

    [Fact]
    public async Task ParsesPacketsIntoFramesWithoutDecoding()
    {
        using var context = new FormatContext(Clip.File);
        var frames = new List<FrameRef>();

        await foreach (var frame in context.Packets(CancellationToken.None).Parse(context, NullLogger.Instance, CancellationToken.None))
            frames.Add(frame);

        var video = frames.Where(f => f.StreamIndex == 0).ToList();
        Assert.Equal(50, video.Count);
        Assert.Equal(5, video.Count(f => f.IsKeyFrame));
        // Picture numbers run 0 to 49 in packet order, which holds because the clip has no
        // B-frames.
        Assert.Equal(Enumerable.Range(0, 50), video.Select(f => f.PictureNumber));
    }

    [Fact]
    public void RunsAFilterGraphOverDecodedFrames()
    {
        using var context = new FormatContext(Clip.File);

        var frames = context.Decode(0).Filter(BufferSinkFilter.Video, new ScaleFilter { Width = "160", Height = "120" })
            .Select(f => (f.Width, f.Height)).ToList();

        Assert.Equal(50, frames.Count);
        Assert.All(frames, f => Assert.Equal((160, 120), f));
    }

    [Fact]
    public void RunsAnAudioFilterGraphOverDecodedFrames()
    {
        using var context = new FormatContext(Clip.File);
        // Resampled to 8 kHz mono s16, the 2 s track gives about 16,000 samples, checked with a
        // margin below.
        var sink = new AudioBufferSinkFilter { SampleFormat = SampleFormat.Signed16, SampleRate = 8000, ChannelLayout = ChannelLayout.Mono };

        var frames = context.Decode(1).Filter(sink, NullFilter.FromStream(context.Streams[1]))
            .Select(f => (f.SampleRate, f.SampleFormat, f.ChannelLayout.Channels, f.NumberSamples)).ToList();

        Assert.All(frames, f => Assert.Equal((8000, SampleFormat.Signed16, 1), (f.SampleRate, f.SampleFormat, f.Channels)));
        Assert.InRange(frames.Sum(f => f.NumberSamples), 15_000, 17_000);
    }

    [Fact]
    public unsafe void ConvertsThePixelFormatWithSwscale()
    {
        // The reference bytes come from ffmpeg's own conversion of the first frame.
        var expected = Clip.Run($"-v error -i \"{Clip.File.FullName}\" -frames:v 1 -pix_fmt bgr24 -f rawvideo -");
        using var context = new FormatContext(Clip.File);
        using var scaler = new SwsContextCache();
        // BGR24 is one packed plane: 320 × 240 × 3 = 230,400 bytes.
        var output = new byte[320 * 240 * 3];

        foreach (var frame in context.Decode(0).Take(1))
        {
            var native = frame.Native;
            fixed (byte* bgr = output)
            {
                // The first three source planes and strides are passed, and the target is one
                // plane of stride 320 × 3 = 960.
                var lines = scaler.With(frame, PixelFormat.BGR24).Scale(
                    [native->data.e0, native->data.e1, native->data.e2], [native->linesize[0], native->linesize[1], native->linesize[2]],
                    0, frame.Height, [bgr], [320 * 3]);
                Assert.Equal(240, lines);
            }
        }

        Assert.Equal(expected.Length, output.Length);
        // The comparison uses the average difference, not each byte, so small rounding differences
        // between the two conversions pass.
        Assert.True(expected.Zip(output, (a, b) => Math.Abs(a - b)).Average() < 4);
    }

    [Fact]
    public void EncodesFramesAndWritesAFile()
    {
        var target = new FileInfo(Path.Combine(Clip.File.DirectoryName!, "frame.bmp"));

        using (var input = new FormatContext(Clip.File))
        using (var output = new FormatContext(new OutputFormat("image2"), target))
        {
            var stream = output.AddImageStream(new Size(320, 240), Encoders.Bmp, PixelFormat.BGR24);
            // WriteHeader returns a non-negative value on success, while WriteTrailer returns
            // exactly 0.
            Assert.True(output.WriteHeader() >= 0);
            // Take(1) is used because image2 writes to the single name frame.bmp.
            input.Decode(0).Filter((BufferSinkFilter)stream, NullFilter.Video).Take(1).Encode(stream)
                .ForEach(packet => output.WriteFrame(packet));
            Assert.Equal(0, output.WriteTrailer());
        }

        using var written = new FormatContext(target);
        Assert.Equal("bmp", written.Streams[0].CodecName);
        Assert.Equal((320, 240), (written.Streams[0].CodecParameters.Width, written.Streams[0].CodecParameters.Height));
    }

    [Fact]
    public void AFilterThatMakesMoreFramesThanItReceivesGivesThemAll()
    {
        using var context = new FormatContext(Clip.File);

        // As with ffmpeg -vf fps=50: 100 frames of the clip's 50.
        Assert.Equal(100, context.Decode(0).Filter(BufferSinkFilter.Video, new FramesPerSecondFilter { FramesPerSecond = 50 }).Count());
    }

    [Fact]
    public void ReadsAChainOfFiltersWithOptionsAsALavfiInput()
    {
        // The 64x48 colour source is scaled to 32x24 inside the filter chain, before decoding.
        using var context = new FormatContext(new LibAVFilterInput(new CompositeFilter(new ColorVideoInput(64, 48), new ScaleFilter { Width = "32", Height = "24" })));

        Assert.Equal((32, 24), context.Decode(0).Select(f => (f.Width, f.Height)).First());
    }

    [Fact]
    public void RunsTheDecimateFilterWithItsThresholds()
    {
        using var context = new FormatContext(Clip.File);

        // This only shows that the filter accepts these options and passes some frames on.
        Assert.NotEmpty(context.Decode(0).Filter(BufferSinkFilter.Video, new DecimateFilter { HighThreshold = 768, LowThreshold = 320, Frac = 0.33M }));
    }

    [Fact]
    public void MakesSilenceInALayoutWithoutAName()
    {
        // Six channels with a mask that has no layout name.
        var layout = new ChannelLayout(6, ChannelMask.Surround_3Point1Point2);
        using var context = new FormatContext(new LibAVFilterInput(new NullAudioInput(layout, 8000, 0)));

        Assert.Equal(6, context.Decode(0).Select(f => f.ChannelLayout.Channels).First());
    }

    [Fact]
    public void RotatesFramesIntoTheRotatedBounds()
    {
        using var context = new FormatContext(Clip.File);

        // A quarter turn, π/2, swaps the bounds: 320x240 becomes 240x320.
        var sizes = context.Decode(0).Filter(BufferSinkFilter.Video, new RotateFilter { Angle = Math.PI / 2 }).Select(f => (f.Width, f.Height)).ToList();

        Assert.Equal(50, sizes.Count);
        Assert.All(sizes, s => Assert.Equal((240, 320), s));
    }

    [Fact]
    public void TranscodesToH264InMp4KeepingEveryFrameAndTheDuration()
    {
        var target = new FileInfo(Path.Combine(Clip.File.DirectoryName!, "h264.mp4"));

        using (var input = new FormatContext(Clip.File))
        using (var output = new FormatContext(new OutputFormat("mp4"), target))
        {
            // Built from the mpeg4 stream, this stream encodes h264, as checked below.
            var stream = output.AddLosslessStream(input.Streams[0]);
            Assert.True(output.WriteHeader() >= 0);
            input.Transcode(input.Streams[0], stream).ForEach(packet => output.WriteInterleavedFrame(packet));
            Assert.Equal(0, output.WriteTrailer());
        }

        using var written = new FormatContext(target);
        Assert.Equal("h264", written.Streams[0].CodecName);
        Assert.Equal(50, written.Decode(0).Count());
        Assert.Equal(2.0, written.Duration!.Value.TotalSeconds, 2);
    }
}

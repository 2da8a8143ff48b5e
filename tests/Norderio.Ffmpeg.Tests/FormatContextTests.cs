/*
 * Exercises FormatContext against a two-second sample clip with a video and an audio stream. It
 * covers opening from a file, from the stdout pipe of an ffmpeg process and from a generated
 * filter input, then reading packets, seeking, remuxing to Matroska and the exceptions raised when
 * opening or seeking fails. Packet counts and stream indexes rely on the clip's video being stream
 * 0 with 50 packets.
 */
using System.Diagnostics;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Ffmpeg.Tests;

public class FormatContextTests
{
    [Fact]
    public void OpensAFileAndReadsItsStreamsDurationAndMetadata()
    {
        using var context = new FormatContext(Clip.File);

        Assert.Equal(2, context.Streams.Count);
        Assert.Equal("mpeg4", context.Streams[0].CodecName);
        Assert.Equal("mp4v", context.Streams[0].CodecTagString);
        Assert.Equal(1, context.FindBest(MediaType.Audio));
        Assert.InRange(context.Duration!.Value.TotalSeconds, 1.9, 2.1);
        Assert.Equal("clip", context.Metadata["title"]);
        Assert.Equal("und", context.Streams[1].Metadata["language"]);
    }

    [Fact]
    public void ReadsPacketsAndSeeksToAKeyFrame()
    {
        using var context = new FormatContext(Clip.File);
        var video = context.Packets(CancellationToken.None).Where(p => p.StreamIndex == 0).Select(p => p.Pts).ToList();
        Assert.Equal(50, video.Count);

        // Seeks to the timestamp of the 36th video packet; reading resumes at the key frame before
        // it, which in this clip is packet 30.
        context.Seek(SeekOperation.PtsSeek(video[35], 0), NullLogger.Instance);

        Assert.Equal(video[30], context.Packets(CancellationToken.None).Where(p => p.StreamIndex == 0).Select(p => p.Pts).First());
    }

    [Fact]
    public void ReadsAClipFromAPipeToItsEnd()
    {
        // Copies the clip's streams into MPEG-TS on stdout, so the context reads a stream that
        // cannot seek.
        using var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", $"-v error -i \"{Clip.File.FullName}\" -c copy -f mpegts -") { RedirectStandardOutput = true })!;
        using var context = new FormatContext(ffmpeg.StandardOutput.BaseStream);

        Assert.Equal(50, context.Packets(CancellationToken.None).Count(p => p.StreamIndex == 0));
    }

    [Fact]
    public void OpensAGeneratedInputOfATranslucentColourAndSilence()
    {
        // A translucent colour source and silent audio, each of which becomes one stream.
        using var context = new FormatContext(new LibAVFilterInput(new ColorVideoInput { Color = new Color(0, 0, 255, 128) }, new NullAudioInput()));

        Assert.Equal(2, context.Streams.Count);
    }

    [Fact]
    public async Task RemuxesIntoAnotherContainerKeepingTheTimestamps()
    {
        var target = new FileInfo(Path.Combine(Clip.File.DirectoryName!, "remux.mkv"));

        // The input context is disposed before the output file is opened again for checking.
        using (var input = new FormatContext(Clip.File))
            await input.CopyTo(target, new OutputFormat("matroska"), NullLogger.Instance);

        using var output = new FormatContext(target);
        Assert.Equal(2, output.Streams.Count);
        Assert.InRange(output.Duration!.Value.TotalSeconds, 1.9, 2.1);
    }

    [Fact]
    public void ProbingAFileThatCannotBeOpenedThrows()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => InputFormat.Probe(Path.Combine(Clip.File.DirectoryName!, "missing.mp4")));
    }

    [Fact]
    public void AFailedOpenFromAStreamReleasesTheStream()
    {
        var stream = new MemoryStream(new byte[4096]);

        // A buffer of zeros is not a recognisable container. The failed open must still dispose
        // the stream, which the CanRead check confirms.
        Assert.Throws<InvalidDataException>(() => new FormatContext(stream));
        Assert.False(stream.CanRead);
    }

    [Fact]
    public void AFailedSeekThrows()
    {
        using var context = new FormatContext(Clip.File);

        // The clip's demuxer refuses a byte seek, and that refusal surfaces as an
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => context.Seek(SeekOperation.ByteSeek(1000, 0), NullLogger.Instance));
    }
}

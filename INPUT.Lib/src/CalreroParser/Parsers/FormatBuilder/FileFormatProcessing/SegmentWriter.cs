using System.IO;
using System.IO.Pipelines;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg.Ffme;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Services;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FileFormatProcessing;

/// <summary>
/// Writes one segment's frames into a temporary file. Frames are pushed into a pipe, and a
/// background task copies the pipe into the file.
/// </summary>
internal class SegmentWriter(CalreroParsedSegmentType segmentType, FormatCarvingOptions options)
{
    private Pipe Pipe { get; } = new Pipe();

    private Stream WriterStream => field ??= Pipe.Writer.AsStream();

    private Task? WriteTask { get; set; }

    private long WrittenCount { get; set; }

    private bool IsLeading { get; set; } = true;

    private CalreroParsedSegment Segment { get; } = new CalreroParsedSegment()
    {
        SegmentType = segmentType,
        FileLocation = options.TemporaryDirectory.NewRandomFile().FullName,
    };

    public async ValueTask AddAsync(Stream stream, CalreroParsedFrame frame)
    {
        /* Determine whether we return early. Normally frames are added sequentially, but in tricky cases (particularly
         * around transitions) frames may be added out-of-order. Each section of video must start with an I-Frame, so
         * we drop leading frames until we get one. 
         */
        if (IsLeading is true
            && ((segmentType is CalreroParsedSegmentType.Video && frame is { FrameType: not CalreroParsedFrame.FrameTypes.Other } && options?.DropLeadingPFrames == true)
                || (segmentType is CalreroParsedSegmentType.Audio && frame is { AudioData: null })))
        {
            // While the segment is still leading, matching frames are dropped without touching the
            // segment or the pipe. For audio, that means frames with no AudioData.
            return;
        }
        else
        {
            // Stop looking for leading frames, any subsequent I-Frames should get through
            this.IsLeading = false;
        }

        /* Now the main processing. FindPrimaryFrames results may include an I-Frame without video data, i.e. when
         * trimming is configured. In this case, the I-Frame does not contain video so we don't need to copy any. We
         * don't return early here because there may be audio data which we do want to output. 
         */
        var length = frame.EndOfVideo - frame.StartOfVideo ?? 0L;
        // When StartOfVideo is null, this comparison is false and the frame is still accepted. Its
        // length is then 0, so only its insert bytes and any audio are written.
        if (frame.StartOfVideo + length > stream.Length)
        {
            // Sanity check - seems to be a problem somewhere in transition scans...
            return;
        }

        // The first accepted frame starts the file writer, so that frame alone decides the frame
        // rate and the header type.
        this.WriteTask ??= this.WriteAsync(frame);

        this.Segment.ChannelName ??= frame.ChannelName;
        this.Segment.Frames.Add(frame);

        // WrittenCount excludes any file header. BytePosition therefore marks where this frame's
        // insert bytes begin in the pipe's byte stream.
        var framePosition = this.WrittenCount;
        var written = frame.WriteInsertBytes(stream, this.WriterStream);
        // FrameLength grows by the inserted bytes, so it covers everything written for this frame.
        frame.FrameLength = frame.FrameLength + (uint)written;
        this.WrittenCount += written;

        var writer = Pipe.Writer;

        // Copies in chunks of at most 4096 bytes and stops at the end of the source even if length
        // remains. For example, length 10000 reads 4096, 4096, then 1808.
        for (stream.Position = frame.StartOfVideo.GetValueOrDefault(); length > 0L && stream.Position < stream.Length; this.WrittenCount += written, length -= written)
        {
            var memory = writer.GetMemory(4096);
            written = await stream.ReadAsync(memory.Slice(start: 0, length: (int)Math.Min(length, 4096L)))
                .ConfigureAwait(false);
            writer.Advance(written);
        }

        frame.BytePosition = framePosition;

        // Flushing hands the data to the reader. It may also wait while the reader catches up,
        // which keeps the pipe's buffer bounded.
        await writer.FlushAsync().ConfigureAwait(continueOnCapturedContext: false);
    }

    public async Task<CalreroParsedSegment> Complete()
    {
        // Completing the writer is what lets CopyToAsync in WriteAsync finish. Await this before
        // using the file.
        await Task.WhenAll(Pipe.Writer.CompleteAsync().AsTask(), this.WriteTask ?? Task.CompletedTask).ConfigureAwait(false);

        return this.Segment;
    }

    private async Task WriteAsync(CalreroParsedFrame frame)
    {
        this.Segment.FramesPerSecond = frame.FrameRate;

        using var output = File.OpenWrite(this.Segment.FileLocation);

        // The header writer is declared after the output, so it is disposed first, once all frame
        // data has been copied.
        using var header = Header(frame, output);
        await Pipe.Reader.CopyToAsync(output).ConfigureAwait(false);
    }

    /// <summary>
    /// Only audio frames that carry WavHeaderData get a wave header. Every other case uses a plain
    /// BinaryWriter.
    /// </summary>
    private static BinaryWriter Header(CalreroParsedFrame? frame, Stream stream) => frame?.FrameType is CalreroParsedFrame.FrameTypes.Audio
        ? frame?.WavHeaderData is { } header ? new WaveStreamWriter(stream, header) : new BinaryWriter(stream)
        : new BinaryWriter(stream);
}

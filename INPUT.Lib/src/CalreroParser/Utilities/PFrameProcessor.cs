/*
 * Encodes frame infos into a video file. OpenContext sets up the container, buffer source and
 * encoder on the file stream, decoded frames pass through a null video filter and are re-encoded,
 * and each packet's starting stream position is recorded before it is written. The returned
 * segment reports a fixed 3 frames per second.
 */
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>
///     Minimally processes frames and exports H264 encoded video streams.
/// </summary>
public partial class PFrameProcessor : IPFrameProcessor {

    public CalreroParsedSegment Decode(IEnumerable<IPFrameProcessor.FrameInfo> frames, FileInfo outputFile){
        using var output = outputFile.Open(FileMode.Create, FileAccess.Write);
        FormatContext? context = null;
        CodecContext? encoder = null;

        var parsedFrames = new List<CalreroParsedFrame>();

        try{
            var reader = OpenContext(output, frames, ref context, out var bufferSource, out encoder);

            var decoder = Decode(reader);
            var filtered = FrameEncoding.Filter(decoder, bufferSource, (BufferSinkFilter)context.Streams[0],
                new FilterSpecBase[]{ NullFilter.Video });
            var p1 = FrameEncoding.Encode(filtered, context.Streams[0].CodecParameters);
            EnumerableMixins.ForEach(p1, p => {
                if (context == null || encoder == null) return;
                // Converts packet timestamps from the encoder's time base to the output stream's
                // time base before writing.
                p.RescaleTS(encoder.TimeBase, context.Streams[0].TimeBase);
                p.Position = -1;
                parsedFrames.Add(new CalreroParsedFrame{
                    BytePosition = output.Position
                });
                context.WriteFrame(ref p);
            });
        } finally{
            // Runs even if encoding throws, so the container is still finalized; if OpenContext
            // failed before assigning context, these calls are skipped.
            context?.WriteTrailer();
            context?.Dispose();
            encoder?.Dispose();
        }

        return new CalreroParsedSegment{
            FileLocation = outputFile.FullName,
            SegmentType = CalreroParsedSegmentType.Video,
            Frames = parsedFrames,
            FramesPerSecond = 3.0
        };
    }

}

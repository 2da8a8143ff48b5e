using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;

namespace INPUT.Lib.CalreroParser.Utilities;

public partial class PFrameProcessor
{
    /// <summary>
    /// Joins the frames' bytes, in order, into one elementary stream and opens it for decoding; the
    /// output is a raw H.264 stream with the input's geometry, its header already written.
    /// </summary>
    private static FormatContext OpenContext(Stream output, IEnumerable<IPFrameProcessor.FrameInfo> frames, ref FormatContext? context,
        out BufferSourceFilter bufferSource, out CodecContext? encoder)
    {
        var input = new MemoryStream();

        foreach (var group in frames.GroupBy(x => x.File.FullName))
        {
            using var file = File.OpenRead(group.Key);

            foreach (var frame in group)
            {
                file.CopyTo(input, frame.Offset, frame.Length);
            }
        }

        input.Position = 0;
        var reader = new FormatContext(input);
        var inputStream = reader.Streams[0];
        bufferSource = inputStream;
        context = new FormatContext(new OutputFormat("h264"), output, true);
        var outputStream = context.AddLosslessStream(inputStream);
        encoder = CodecContext.Encoder(outputStream);
        context.WriteHeader();
        return reader;
    }

    private static IFrameSource Decode(FormatContext reader) => reader.Decode(reader.Streams[0]);
}

/*
 * Sets up the output for MPEG-4 video G64 frames as an MPEG-TS container through the FFmpeg
 * wrapper, while packet parsing comes from G64RtpParser.
 */
using System.Collections.Generic;
using System.IO;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal record G64Mpeg4Parser(BinaryReader reader, IReadOnlyList<G64Frame> frames)
    : G64RtpParser(reader, frames)
{
    public override CalreroParsedSegmentType SegmentType { get; } = CalreroParsedSegmentType.Video;

    /// <summary>
    /// Declares a fixed 320×240 MPEG-4 stream and writes the container header before handing the
    /// context to FfmpegContextWriter. Clearing context afterwards means the finally block disposes
    /// it only when a step throws.
    /// </summary>
    public override IG64FrameWriter? ConfigureOutput(Stream output)
    {
        FormatContext? context = null;
        try
        {
            context = new FormatContext(OutputFormat.MpegTs, output, false);

            var frame = new Size(320, 240);
            context.AddImageStream(
                frame,
                Codec.Encoder(CodecId.Mpeg4));

            context.WriteHeader();

            var writer = new FfmpegContextWriter(context);
            context = null;
            return writer;
        }
        finally
        {
            context?.Dispose();
        }
    }
}

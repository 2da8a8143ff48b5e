/*
 * Opens media either as a bare format context or as an IFfmpegContext bound to a stream index,
 * from file info or from a path and format. It then enumerates video frames under a seek
 * operation, or parses frame references asynchronously, with or without a seek.
 */
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Parsing;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;

namespace INPUT.Lib.Indexing.Remote;

public interface IManagedFfmpegService
{
    IFormatContext LoadFile (VideoFileInfo videoFileInfo);
    IFfmpegContext LoadFile (VideoFileInfo videoFileInfo, int streamIndex);
    IFfmpegContext LoadFile (string videoFilePath, string format, int streamIndex);

    IEnumerable<Frame> GetVideoFrames (IFormatContext inputContext, SeekOperation seekOperation);

    IAsyncEnumerable<FrameRef> ParseAsync (IFfmpegContext context, CancellationToken token);

    IAsyncEnumerable<FrameRef> ParseAsync (IFfmpegContext context, SeekOperation seek,
        CancellationToken token);
}

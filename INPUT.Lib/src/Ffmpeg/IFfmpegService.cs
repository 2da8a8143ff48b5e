/*
 * Opens media from a file path, with an optional format name, or from an input source. It then
 * enumerates the frames of one stream by index.
 */
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.Ffmpeg;

public interface IFfmpegService
{
    IFormatContext LoadFile (string videoFilePath, string? format = null);
    IFormatContext Load (IInputSource input);
    IEnumerable<Frame> GetFrames (IFormatContext formatContext, int streamIndex);
}

using Norderio.Ffmpeg.Format;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Ffmpeg;

/// <summary>
/// Frames can be read in two ways: through a cached stepping request or by seeking to a target
/// frame.
/// </summary>
public interface IFrameProvider
{
    IEnumerable<AvFrameWrapper> GetFramesForStepping (AvFrameWrapperCacheRequest request, CancellationToken token);
    /// <summary>
    /// The return type is Norderio's Frame, while the targetFrame parameter is the application's
    /// framing model Frame.
    /// </summary>
    IEnumerable<Norderio.Ffmpeg.Util.Frame> SeekToTargetFrame (IFfmpegContext fileContext, SeekOperation seekOperation, Frame targetFrame, CancellationToken token);
}

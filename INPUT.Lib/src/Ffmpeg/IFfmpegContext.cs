/*
 * A disposable media context bound to one stream index. It exposes the format context, stream
 * start offset, starting PTS and time base, plus whether unknown frames count as key frames.
 */
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.Ffmpeg;

public interface IFfmpegContext : IDisposable
{
    double StreamStartTimeOffset { get; }
    int StreamIndex { get; }
    IFormatContext FileContext { get; }
    long GetStartingPts ();
    Rational GetTimeBase ();
    bool TreatUnknownFramesAsKeyFrames ();
}

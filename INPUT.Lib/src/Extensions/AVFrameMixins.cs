/*
 * Returns a frame's Pts, or its best-effort timestamp when Pts holds the no-PTS value.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.Extensions;

internal static class AVFrameMixins
{
    public static long GetPresentationTime(this Frame frame)
    {
        if (frame.Pts == Constants.NoPtsValue) return frame.BestEffortTimestamp;
        return frame.Pts;
    }
}

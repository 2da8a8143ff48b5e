using System;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System.Linq;

namespace INPUT.Lib.Extensions;

public static class GopExtensions
{
    /// <summary>
    /// This is the index of the matched frame, which equals the number of frames ahead of it. It
    /// returns -1 when the gop is null or empty or no frame matches.
    /// </summary>
    public static int FramesBefore(
        this Gop gop,
        Frame frame,
        SeekMode seekMode
    )
    {
        ArgumentNullException.ThrowIfNull(frame);
        if (gop == null || !gop.GopFrames.Any()) return -1; /* empty gop */

        AvFrameWrapper? targetAvFrame = gop.GetFrame(frame, seekMode);
        if (targetAvFrame == null) return -1;

        int targetIndex = gop.GopFrames.IndexOf(targetAvFrame);
        return targetIndex;
    }

    public static int FramesAfter(
        this Gop gop,
        Frame frame,
        SeekMode seekMode
    )
    {
        ArgumentNullException.ThrowIfNull(frame);
        if (gop == null || !gop.GopFrames.Any()) return -1; /* empty gop */

        AvFrameWrapper? targetAvFrame = gop.GetFrame(frame, seekMode);
        if (targetAvFrame == null) return -1;

        int targetIndex = gop.GopFrames.IndexOf(targetAvFrame);
        // For example, with 10 frames and a match at index 3, this gives 10 - 3 - 1 = 6.
        int remaining = gop.GopFrames.Count - targetIndex - 1;
        return remaining;
    }

    /// <summary>
    /// Returns the next frame in the gop to <see cref="frame"/>
    /// </summary>
    /// <param name="gop"><see cref="Gop"/> to search in</param>
    /// <param name="frame">The <see cref="Frame"/> whose next frame we want</param>
    /// <param name="seekMode"><see cref="SeekMode"/>,</param>
    /// <returns>The frame after <see cref="frame"/> if it exists, otherwise null.</returns>
    public static AvFrameWrapper? GetNextFrame(this Gop gop, Frame frame, SeekMode seekMode)
    {
        ArgumentNullException.ThrowIfNull(gop);
        ArgumentNullException.ThrowIfNull(frame);

        AvFrameWrapper? targetAvFrame = gop.GetFrame(frame, seekMode);
        if (targetAvFrame == null) return null;

        int targetIndex = gop.GopFrames.IndexOf(targetAvFrame);
        int nextIndex = targetIndex + 1;
        // This is null when the matched frame is last in the gop.
        return nextIndex >= 0 && nextIndex < gop.GopFrames.Count
            ? gop.GopFrames[nextIndex]
            : null;
    }

    /// <summary>
    /// Returns the <see cref="AvFrameWrapper"/> corresponding to <see cref="frame"/> in <see cref="gop"/> if it exists, otherwise null. Matching is done based on the frame's bytePos or pts.
    /// </summary>
    /// <returns><see cref="AvFrameWrapper"/> matching <see cref="frame"/> in <see cref="gop"/> based on the frame's byte pos or pts.</returns>
    public static AvFrameWrapper? GetFrame(this Gop gop, Frame frame, SeekMode seekMode)
    {
        // Returns null when seeking by time but the frame has no Pts.
        AvFrameWrapper? targetAvFrame = null;

        if (seekMode == SeekMode.Bytes)
        {
            // Byte mode accepts the first frame whose position lies within 20 bytes either way.
            targetAvFrame = gop.GopFrames.FirstOrDefault(x => Math.Abs(x.BytePosition - frame.BytePosition) < 20);
        }
        else if (frame.Pts.HasValue)
        {
            long framePts = frame.Pts.GetValueOrDefault();
            // An exact byte-position match always sorts first. After that comes the nearest Pts,
            // and frames without a Pts sort last. Ties fall back to byte distance. First() throws
            // on an empty gop.
            targetAvFrame = gop.GopFrames.OrderBy(x => x.BytePosition == frame.BytePosition ? 0 : (x.Pts is { } framePtsLong ? Math.Abs(framePtsLong - framePts) : int.MaxValue))
                                        .ThenBy(x => Math.Abs(x.BytePosition - frame.BytePosition))
                                        .First();
        }

        return targetAvFrame;
    }

    /// <summary>
    /// Returns the previous frame in the gop to <see cref="frame"/>
    /// </summary>
    /// <param name="gop"><see cref="Gop"/> to search in</param>
    /// <param name="frame">The <see cref="Frame"/> whose previous frame we want</param>
    /// <param name="seekMode"><see cref="SeekMode"/>,</param>
    /// <returns>The frame before <see cref="frame"/> if it exists, otherwise null.</returns>
    public static AvFrameWrapper? GetPreviousFrame(this Gop gop, Frame frame, SeekMode seekMode)
    {
        ArgumentNullException.ThrowIfNull(gop);
        ArgumentNullException.ThrowIfNull(frame);

        AvFrameWrapper? targetAvFrame = gop.GetFrame(frame, seekMode);
        if (targetAvFrame == null) return null;

        int targetIndex = gop.GopFrames.IndexOf(targetAvFrame);
        int nextIndex = targetIndex - 1;
        // This is null when the matched frame is first in the gop.
        return nextIndex >= 0 && nextIndex < gop.GopFrames.Count
            ? gop.GopFrames[nextIndex]
            : null;
    }
}

/*
 * Lazily filters a frame sequence down to frames whose width and height are both positive.
 */
using System.Diagnostics.CodeAnalysis;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Extensions;

public static class FrameEnumerableMixins
{
    public static IEnumerable<Frame> ValidVideoFrames(this IEnumerable<Frame> enumerable)
    {
        return enumerable.Where(x => x.Width > 0 && x.Height > 0);
    }
}

/*
 * Gives frame sources LINQ-style operators that keep their metadata: each operator runs the
 * matching deferred Enumerable method over the source and passes the result to With, which copies
 * the source's Type and TimeBase onto a new FrameSource.
 */
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Util;
using System.Linq;

namespace Norderio.Ffmpeg.Sources;

public static class FrameSourceExtensions
{
    public static IFrameSource With(this IFrameSource source, IEnumerable<Frame> frames) =>
        new FrameSource(frames)
        {
            Type = source.Type,
            TimeBase = source.TimeBase,
        };

    public static IFrameSource Skip(this IFrameSource source, int count) =>
        source.With(Enumerable.Skip(source, count));
    public static IFrameSource SkipWhile(this IFrameSource source, Func<Frame, bool> predicate) =>
        source.With(Enumerable.SkipWhile(source, predicate));

    public static IFrameSource Take(this IFrameSource source, int count) =>
        source.With(Enumerable.Take(source, count));
    public static IFrameSource TakeWhile(this IFrameSource source, Func<Frame, bool> predicate) =>
        source.With(Enumerable.TakeWhile(source, predicate));

    public static IFrameSource Take(this IFrameSource source, TimeSpan timeSpan)
    {
        long pts = timeSpan.ToLong(source.TimeBase);
        // Keeps frames while their Pts is below the limit in the source's time base. A frame whose
        // Pts is long.MinValue does not end the take, and the first frame at or past the limit
        // stops it.
        return source.TakeWhile(x => x.Pts == long.MinValue || x.Pts < pts);
    }

    public static IFrameSource Where(this IFrameSource source, Func<Frame, bool> predicate) =>
        source.With(Enumerable.Where(source, predicate));
    public static IFrameSource Where(this IFrameSource source, Func<Frame, int, bool> predicate) =>
        source.With(Enumerable.Where(source, predicate));
}

/*
 * Converts FFmpeg timestamps between raw counts and TimeSpan, using either a Rational time base or
 * a plain divisor, and maps YUVJ pixel formats to their YUV counterparts. The long and nullable
 * overloads all funnel into the two double overloads, which share the missing-timestamp check.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Extensions;

public static class FfmeExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TimeSpan ToTimeSpan(this double pts, Rational timeBase)
    {
        // NaN or the no-PTS marker yields TimeSpan.MinValue as a sentinel instead of a real time.
        if (double.IsNaN(pts) || Math.Abs(pts - Constants.NoPtsValue) <= double.Epsilon)
        {
            return TimeSpan.MinValue;
        }

        // Ticks are 1e7 per second, so pts 90000 at time base 1/90000 gives 1e7 ticks, one second.
        // A zero denominator falls back to dividing by the default time base's denominator.
        return timeBase.Den != 0
            ? TimeSpan.FromTicks(Convert.ToInt64(1e7 * pts * timeBase.Num / timeBase.Den))
            : TimeSpan.FromTicks(Convert.ToInt64(1e7 * pts / Constants.DefaultTimeBase.Den));
    }

    public static long ToLong(this TimeSpan ts, Rational timeBase)
    {
        // This is the inverse of ToTimeSpan: 2 seconds at time base 1/1000 gives 2000.
        return Convert.ToInt64(ts.TotalSeconds * timeBase.Den / timeBase.Num);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TimeSpan ToTimeSpan(this long pts, Rational timeBase)
    {
        return ToTimeSpan(Convert.ToDouble(pts), timeBase);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TimeSpan? ToTimeSpan(this long? pts, Rational timeBase)
    {
        return !pts.HasValue ? null : ToTimeSpan(Convert.ToDouble(pts.Value), timeBase);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TimeSpan ToTimeSpan(this long pts, double timeBase)
    {
        return ToTimeSpan(Convert.ToDouble(pts), timeBase);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TimeSpan ToTimeSpan(this double pts, double timeBase)
    {
        if (double.IsNaN(pts) || Math.Abs(pts - Constants.NoPtsValue) <= double.Epsilon)
        {
            return TimeSpan.MinValue;
        }

        // Here timeBase is a divisor rather than a fraction, so pts 45000 with timeBase 90000
        // gives half a second.
        return TimeSpan.FromTicks(Convert.ToInt64(1e7 * pts / timeBase));
    }

    /// <summary>
    /// Each YUVJ format maps to the YUV format with the same suffix, and every other format passes
    /// through unchanged.
    /// </summary>
    public static PixelFormat Normalize(this PixelFormat currentFormat)
    {
        return currentFormat switch
        {
            PixelFormat.YUVJ411P => PixelFormat.YUV411P,
            PixelFormat.YUVJ420P => PixelFormat.YUV420P,
            PixelFormat.YUVJ422P => PixelFormat.YUV422P,
            PixelFormat.YUVJ440P => PixelFormat.YUV440P,
            PixelFormat.YUVJ444P => PixelFormat.YUV444P,
            _ => currentFormat
        };
    }
}

/*
 * Converts between presentation timestamps and TimeSpan using the stream's parsed time base, and
 * throws ArgumentException when it cannot be parsed. StartPts is treated as time zero unless it is
 * long.MinValue, in which case raw timestamps are used.
 */
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Util;

namespace INPUT.Lib.Services;

public class FrameTimeConverter : IFrameTimeConverter
{
    public TimeSpan GetTimeSpanFromPts(Models.Stream stream, long pts)
    {
        var timeBase = stream.GetTimeBaseRatio() ?? throw new ArgumentException("Could not parse timebase from the stream", nameof(stream));
        // Numerator and denominator are narrowed to int. With a time base of 1/1000 and StartPts
        // 500, a pts of 1500 converts to one second.
        Rational timeBaseRational = new((int)timeBase.Numerator, (int)timeBase.Denominator);
        if (stream.StartPts != long.MinValue)
        {
            pts -= stream.StartPts;
        }
        return pts.ToTimeSpan(timeBaseRational);
    }

    public long GetPtsFromTimeSpan(Models.Stream stream, TimeSpan timeSpan)
    {
        var timeBase = stream.GetTimeBaseRatio() ?? throw new ArgumentException("Could not parse timebase from the stream", nameof(stream));
        Rational timeBaseRational = new((int)timeBase.Numerator, (int)timeBase.Denominator);
        // This reverses GetTimeSpanFromPts: one second at 1/1000 with StartPts 500 gives 1500.
        return (stream.StartPts != long.MinValue ? stream.StartPts : 0) + timeSpan.ToLong(timeBaseRational);
    }
}

/*
 * Contract converting between a stream's timestamps and TimeSpan values, in both directions.
 */
namespace INPUT.Lib.Services;

public interface IFrameTimeConverter
{
    long GetPtsFromTimeSpan(Models.Stream stream, TimeSpan timeSpan);

    TimeSpan GetTimeSpanFromPts(Models.Stream stream, long pts);
}

/*
 * Looks up timestamped GPS locations, either a start location overall or per stream, or by frame
 * or timestamp. The frame and timestamp lookups need a time zone and return nullable results.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Gps;

public interface IGpsIndex
{
    TimestampedGpsLocation GetStartLocation ();
    TimestampedGpsLocation GetStartLocation (Models.Stream stream);

    TimestampedGpsLocation? GetTimestampedGpsLocation (
        Frame frame,
        TimeZoneInfo timeZoneInfo);

    TimestampedGpsLocation? GetGpsLocationByTimestamp (
        DateTime dateTime,
        int streamIndex,
        TimeZoneInfo timeZoneInfo);
}

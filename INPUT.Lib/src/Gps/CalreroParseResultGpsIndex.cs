/*
 * Answers GPS queries for a parsed recording by mapping a stream to its segment, and that segment
 * to its GPS segment, in the CalreroParseResult. Per-stream lookups take either the GPS segment's
 * first frame or the last GPS frame at or before a given time. They return null whenever the
 * stream, the segment or the GPS segment is missing.
 */
using System.Linq;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.CalreroParser;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.Gps;

public class CalreroParseResultGpsIndex(CalreroParseResult result, List<Stream> streams) : IGpsIndex
{
    private CalreroParseResult result = result;
    private List<Stream> streams = streams;

    public TimestampedGpsLocation? GetStartLocation() => result.StartLocation;

    public TimestampedGpsLocation? GetStartLocation(Stream stream)
    {
        var segment = result.GetSegmentForStream(stream);
        var gpsSegment = result.GetGpsSegmentForStream(segment);

        if (gpsSegment is null)
        {
            return null;
        }
        
        return gpsSegment.GpsFrames.FirstOrDefault();
    }

    public TimestampedGpsLocation? GetTimestampedGpsLocation(Frame? frame, TimeZoneInfo? timeZoneInfo = null)
    {
        if (frame is null)
        {
            return null;
        }
        
        // Streams are matched by Index. SingleOrDefault throws if more than one stream has that
        // index, and a null streams list yields null.
        var stream = streams?.SingleOrDefault(x => x.Index == frame.StreamIndex);
            
        if (stream is { })
        {
            var segment = result.GetSegmentForStream(stream);
            var gpsSegment = result.GetGpsSegmentForStream(segment);

            if (segment is not null && gpsSegment is not null)
            {
                // Picks the last GPS frame at or before the frame's timestamp, with UTC values
                // shifted into timeZoneInfo for the comparison.
                return gpsSegment.GpsFrames.GetPreviousGpsFrame(frame, timeZoneInfo);
            }
        }

        return null;
    }

    public TimestampedGpsLocation? GetGpsLocationByTimestamp(DateTime dateTime, int streamIndex,
        TimeZoneInfo? timeZoneInfo = null)
    {
        var stream = streams?.SingleOrDefault(x => x.Index == streamIndex);
                
        if (stream is { })
        {
            var segment = result.GetSegmentForStream(stream);

            if (segment is not null)
            {
                var gpsSegment = result.GetGpsSegmentForStream(segment);

                if (gpsSegment is not null)
                {
                    return gpsSegment.GpsFrames.GetPreviousGpsFrame((DateTime?)dateTime, timeZoneInfo);
                }
            }
        }

        return null;
    }
}

/*
 * A segment that carries GPS fixes for one stream; its constructor marks it as Gps through the
 * init-only SegmentType.
 */
using JetBrains.Annotations;
using INPUT.Lib.Models;

namespace INPUT.Lib.CalreroParser;

[PublicAPI]
public class CalreroParsedGpsSegment : CalreroParsedSegmentBase
{
    public List<TimestampedGpsLocation> GpsFrames { get; init; } = [];

    public CalreroParsedGpsSegment()
    {
        SegmentType = CalreroParsedSegmentType.Gps;
    }
    public int StreamId { get; set; }
}

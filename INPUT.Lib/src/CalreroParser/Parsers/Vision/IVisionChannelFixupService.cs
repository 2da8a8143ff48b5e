/*
 * Adjusts channel names on a segment list; it returns nothing, so any changes land on the segments
 * themselves.
 */
using System.Collections.Generic;

namespace INPUT.Lib.CalreroParser.Parsers.Vision;

public interface IVisionChannelFixupService
{
    void FixupChannelNames(IReadOnlyList<CalreroParsedSegment> segments);
}

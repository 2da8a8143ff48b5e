/*
 * Synchronously parses a sequence of AirshipInputFile inputs, with carving options, into a
 * read-only segment list.
 */
using System.Collections.Generic;

using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public interface IAirshipParser
{
    IReadOnlyList<CalreroParsedSegment> Parse(
        IEnumerable<AirshipInputFile> files,
        FormatCarvingOptions options);
}

/*
 * Parses a set of files, each a file name paired with its Stream, into one read-only segment list
 * using carving options.
 */
using System.Collections.Generic;
using System.IO;

using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

public interface IG64FileParser
{
    IReadOnlyList<CalreroParsedSegment> Parse(
        IEnumerable<(string fileName, Stream stream)> files,
        FormatCarvingOptions options);
}

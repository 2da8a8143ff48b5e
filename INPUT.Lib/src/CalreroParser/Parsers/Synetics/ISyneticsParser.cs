/*
 * Synchronously carves a set of files into one read-only segment list, using carving options.
 */
using System.Collections.Generic;
using System.IO;

using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Synetics;

public interface ISyneticsParser
{
    IReadOnlyList<CalreroParsedSegment> Carve(
        IEnumerable<FileInfo> files,
        FormatCarvingOptions options);
}

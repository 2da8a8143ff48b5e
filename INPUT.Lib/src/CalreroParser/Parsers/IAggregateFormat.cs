/*
 * Aggregates a directory into many AggregatedFileInfo entries, or one file into a single entry.
 */
using System.Collections.Generic;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers;

public interface IAggregateFormat
{
    IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory);

    AggregatedFileInfo Aggregate(FileInfo file);
}

/*
 * Builds an AggregatedFileInfo for one file and enumerates RelatedPath entries for its blocks.
 */
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.CalreroParser.Parsers.Blk;

public interface IBlkAggregate
{
    AggregatedFileInfo Aggregate(FileInfo file);

    IEnumerable<RelatedPath> EnumerateBlocks(FileInfo inputFile);
}

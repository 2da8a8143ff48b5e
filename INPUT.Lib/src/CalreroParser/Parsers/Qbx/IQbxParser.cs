/*
 * Asynchronously carves one file into a read-only segment list, using carving options.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

public interface IQbxParser
{
    Task<IReadOnlyList<CalreroParsedSegment>> Carve(
        FileInfo file,
        FormatCarvingOptions options);
}

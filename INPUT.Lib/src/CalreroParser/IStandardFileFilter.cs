/*
 * Yes-or-no test deciding whether a FileInfo is included.
 */
using System.IO;

namespace INPUT.Lib.CalreroParser;

internal interface IStandardFileFilter
{
    bool Include(FileInfo file);
}

/*
 * Format made of other formats that can also return a FormatBuilder by name.
 */
using System.Collections.Generic;

using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser;

public interface IFileFormatCollection : IFormat
{
    IEnumerable<IFormat> Formats { get; }

    FormatBuilder GetNamedFormat(string name);
}

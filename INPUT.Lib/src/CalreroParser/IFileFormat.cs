/*
 * Format that judges support by inspecting an open Stream.
 */
using System.IO;

namespace INPUT.Lib.CalreroParser;

public interface IFileFormat : IFormat
{
    bool Supports(Stream stream);
}

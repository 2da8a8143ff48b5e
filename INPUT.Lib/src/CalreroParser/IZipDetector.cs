/*
 * Yes-or-no check whether a FileInfo is a zip file.
 */
using System.IO;

namespace INPUT.Lib.CalreroParser;

public interface IZipDetector
{
    bool IsZipFile(FileInfo file);
}

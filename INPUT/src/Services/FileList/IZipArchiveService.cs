/*
 * Contract over SharpCompress archives: list a file's entries, list what is extracted into a
 * folder, and write single entries out. It is disposable, so callers must dispose it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;

namespace INPUT.Services.FileList;

public interface IZipArchiveService : IDisposable
{
    IReadOnlyList<IArchiveEntry> ListEntries(string fileName);

    IReadOnlyList<string> ListExtracted(FileInfo file, DirectoryInfo outputFolder);
    void WriteToDirectory(IArchiveEntry entry, string outputPath);
}

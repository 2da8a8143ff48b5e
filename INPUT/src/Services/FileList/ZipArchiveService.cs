/*
 * Uses SharpCompress to list and extract archive entries, and System.IO.Compression to reread a
 * zip and report which of its entries exist on disk. The SharpCompress archive opened by
 * ListEntries is held in a field until Dispose, and WriteToDirectory takes the entries that
 * ListEntries returns.
 */
using System.IO;
using System.IO.Compression;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Writers.Zip;

namespace INPUT.Services.FileList;

public class ZipArchiveService : IZipArchiveService, IDisposable
{
    private SharpCompress.Archives.Zip.ZipArchive? _ZipArchive;

    public IReadOnlyList<IArchiveEntry> ListEntries( string fileName )
    {
        // Only the most recently opened archive is kept in the field and released by Dispose.
        _ZipArchive = SharpCompress.Archives.Zip.ZipArchive.Open( fileName );
        return _ZipArchive.Entries.ToList();
    }

    public void WriteToDirectory( IArchiveEntry entry, string outputPath ) =>
        entry.WriteToDirectory( outputPath, new ExtractionOptions { ExtractFullPath = true, Overwrite = true } );

    public IReadOnlyList<string> ListExtracted( FileInfo file, DirectoryInfo outputFolder )
    {
        using var fileStream = file.OpenRead();
        using var archive = new System.IO.Compression.ZipArchive( fileStream, ZipArchiveMode.Read );

        // Each entry name is joined to outputFolder and kept only if a file exists there, so
        // directory entries drop out. For example, "docs/a.txt" becomes the full path of
        // outputFolder/docs/a.txt.
        return archive.Entries
             .Select( zae => Path.Combine( outputFolder.FullName, zae.FullName ) )
             .Where( File.Exists )
             .Select( Path.GetFullPath )
             .ToList();
    }

    public void Dispose() => _ZipArchive?.Dispose();
}

using System.IO.Compression;
using INPUT.Services.FileList;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Tests;

/// <summary>
/// Zip archives added to the file list: the archive service the app registers lists an archive's
/// entries, unpacks them and reports which of them now stand in the output folder.
/// </summary>
public sealed class FileListZipTests : IDisposable
{
    private readonly DirectoryInfo _Folder = Directory.CreateTempSubdirectory("filelist-zip-");

    public void Dispose() => _Folder.Delete(true);

    [Fact]
    public void Entries_are_listed_unpacked_and_found_in_the_output_folder()
    {
        var zipPath = Path.Combine(_Folder.FullName, "evidence.zip");
        // Disposed before the service reads it, so the archive is complete on disk.
        using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        {
            using (var writer = new StreamWriter(zip.CreateEntry("clips/a.txt").Open())) writer.Write("a");
            using (var writer = new StreamWriter(zip.CreateEntry("b.txt").Open())) writer.Write("bb");
        }

        var output = _Folder.CreateSubdirectory("out");
        using var provider = new ServiceCollection().AddTransient<IZipArchiveService, ZipArchiveService>().BuildServiceProvider();
        using var service = provider.GetRequiredService<IZipArchiveService>();

        // Before unpacking nothing of the archive stands in the output folder.
        Assert.Empty(service.ListExtracted(new FileInfo(zipPath), output));

        var entries = service.ListEntries(zipPath);
        // Keys are the entry paths with "/"; sorted, since listing order is not asserted.
        Assert.Equal(["b.txt", "clips/a.txt"], entries.Select(x => x.Key).Order());

        foreach (var entry in entries)
        {
            // The entry under "clips/" lands in a matching subfolder of the output.
            service.WriteToDirectory(entry, output.FullName);
        }

        Assert.Equal("bb", File.ReadAllText(Path.Combine(output.FullName, "b.txt")));
        // Extracted files are reported as full paths under the output folder.
        Assert.Equal(
            [Path.Combine(output.FullName, "b.txt"), Path.Combine(output.FullName, "clips", "a.txt")],
            service.ListExtracted(new FileInfo(zipPath), output).Order());
    }
}

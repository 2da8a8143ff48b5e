using System.IO;
using System.IO.Compression;
using INPUT.Lib.Serialization;
using INPUT.Services;

namespace INPUT.Tests;

/// <summary>
/// The composite files (camera match overlays, lightboard projects) through CompositeFileService: what is saved
/// loads back, and a file from a newer version is refused.
/// </summary>
public class CompositeFileServiceTests : IDisposable
{
    /// <summary>
    /// A record, so the loaded entry compares equal to the saved one by value.
    /// </summary>
    public sealed record Sample(string Name, int Count);

    private readonly DirectoryInfo _Dir = Directory.CreateTempSubdirectory("composite");

    public void Dispose() => _Dir.Delete(true);

    private static CompositeFileService Service(int version)
    {
        // The version is stamped into saved files; the load tests show a file with a higher stamp
        // is refused.
        var service = new CompositeFileService(new BasicJsonSerializer(), version);
        // MissingRequiredEntryIsReported shows a load without this "sample" entry reports errors.
        service.AddEntry(new SimpleFileEntry<Sample>("sample", true));
        return service;
    }

    private async Task<FileInfo> SaveAsync(int version, Sample data)
    {
        var file = new FileInfo(Path.Combine(_Dir.FullName, $"v{version}.zip"));
        // The archive is disposed before the file is loaded, so its central directory is written
        // and the zip is complete.
        await using (var stream = file.Create())
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
        {
            Assert.True(await Service(version).SaveAsync(data, zip));
        }

        return file;
    }

    [Fact]
    public async Task SavedEntriesLoadBackWithTheVersionStamp()
    {
        var file = await SaveAsync(2, new Sample("overlay", 3));

        var result = await Service(2).LoadAsync(file);

        Assert.False(result.HasErrors);
        Assert.Equal(new Sample("overlay", 3), result.Entries["sample"]);
        // The version is kept in the metadata as a string.
        Assert.Equal("2", result.Metadata[INPUT.Serialization.Metadata.VersionKey]);
    }

    [Fact]
    public async Task FileFromNewerVersionIsRefused()
    {
        var file = await SaveAsync(3, new Sample("overlay", 1));

        var result = await Service(2).LoadAsync(file);

        Assert.True(result.HasErrors);
        // A refused file yields no entries dictionary at all, not a partial one.
        Assert.Null(result.Entries);
    }

    [Fact]
    public async Task MissingRequiredEntryIsReported()
    {
        var file = new FileInfo(Path.Combine(_Dir.FullName, "empty.zip"));
        await using (var stream = file.Create())
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
        {
            // Only metadata with a valid version, so the error can come only from the missing
            // entry.
            await INPUT.Serialization.Metadata.SetMetadataAsync(zip, new() { [INPUT.Serialization.Metadata.VersionKey] = "2" }, new BasicJsonSerializer());
        }

        var result = await Service(2).LoadAsync(file);

        Assert.True(result.HasErrors);
        // Unlike a refused version, Entries exists here and the missing key maps to null.
        Assert.Null(result.Entries["sample"]);
    }
}

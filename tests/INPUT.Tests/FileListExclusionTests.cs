using INPUT.ViewModels.FileList;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Tests;

/// <summary>
/// The file list's ignore-files rules, through the filter the app registers for
/// IFileListExclusionFilter and the IgnoreFilesSettings options it reads.
/// </summary>
public sealed class FileListExclusionTests : IDisposable
{
    private readonly DirectoryInfo _Folder = Directory.CreateTempSubdirectory("filelist-exclusion-");

    public void Dispose() => _Folder.Delete(true);

    /// <summary>
    /// Built the way the app wires it: the options through Configure, the filter resolved from the
    /// container.
    /// </summary>
    private static IFileListExclusionFilter Filter(Action<IgnoreFilesSettings> configure) =>
        new ServiceCollection()
            .Configure(configure)
            .AddTransient<IFileListExclusionFilter, FileListExclusionHandler>()
            .BuildServiceProvider()
            .GetRequiredService<IFileListExclusionFilter>();

    private FileInfo File(string name, byte[] contents)
    {
        var path = Path.Combine(_Folder.FullName, name);
        System.IO.File.WriteAllBytes(path, contents);
        return new FileInfo(path);
    }

    [Fact]
    public void Listed_extensions_are_ignored_with_or_without_dot_in_any_case()
    {
        // Entries are trimmed, the dot is optional and case is ignored.
        var filter = Filter(s => s.Extensions = [".TMP", " ini "]);

        Assert.False(filter.Accept(File("a.tmp", [1, 2])));
        Assert.False(filter.Accept(File("b.INI", [1, 2])));
        Assert.True(filter.Accept(File("c.mp4", [1, 2])));
    }

    [Fact]
    public void Empty_files_rule_drops_empty_and_one_byte_value_files_only()
    {
        var filter = Filter(s => s.EmptyFiles = true);

        Assert.False(filter.Accept(File("empty.mp4", [])));
        // 300 zero bytes count as empty: a file holding one byte value throughout is dropped.
        Assert.False(filter.Accept(File("zeros.mp4", new byte[300])));
        // One differing byte is enough to keep the file.
        Assert.True(filter.Accept(File("data.mp4", [.. new byte[299], 7])));
    }

    [Fact]
    public void Smaller_files_rule_counts_kilobytes_of_1000_bytes()
    {
        // 2 means 2000 bytes; a file of exactly 2000 is dropped, so the limit is inclusive.
        var filter = Filter(s => s.SmallerFiles = 2);

        Assert.False(filter.Accept(File("small.mp4", new byte[2000])));
        Assert.True(filter.Accept(File("large.mp4", new byte[2001])));
    }
}

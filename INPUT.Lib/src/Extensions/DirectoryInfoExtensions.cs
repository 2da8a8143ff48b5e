using CommunityToolkit.Diagnostics;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Class representing a <see cref="DirectoryInfo"/> extensions.
/// </summary>
public static class DirectoryInfoExtensions
{
    /// <summary>
    /// Iterates over each <see cref="FileInfo"/> of the <see cref="DirectoryInfo"/> recursively.
    /// </summary>
    /// <param name="directory">The directory in which to search for files.</param>
    /// <param name="pattern">The search string to match against the names of the files.</param>
    /// <param name="recurseSubdirectories">If <c>true</c>, search subdirectories recursively.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> instance of <see cref="FileInfo"/> files.</returns>
    public static IEnumerable<FileInfo> Search(this DirectoryInfo directory, string pattern, bool recurseSubdirectories = false)
    {
        Guard.IsNotNull(directory);

        // Simple matching supports only * and ?, and casing is ignored on every platform.
        var files = directory.EnumerateFiles(pattern,
            new EnumerationOptions()
            {
                RecurseSubdirectories = recurseSubdirectories,
                MatchCasing = MatchCasing.CaseInsensitive,
                MatchType = MatchType.Simple
            });

        // OrderBy reads the whole enumeration on first use and sorts with the current culture's
        // string comparison, so the order does not depend on the file system.
        return files.OrderBy(x => x.FullName);
    }

    /// <summary>
    /// Iterates over each <see cref="DirectoryInfo"/> of the <see cref="DirectoryInfo"/> recursively.
    /// </summary>
    /// <param name="directory">The directory in which to search for directories.</param>
    /// <param name="pattern">The search string to match against the names of the directories.</param>
    /// <param name="recurseSubdirectories">If <c>true</c>, search subdirectories recursively.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> instance of <see cref="DirectoryInfo"/> files.</returns>
    public static IEnumerable<DirectoryInfo> SearchDirectories(this DirectoryInfo directory, string pattern, bool recurseSubdirectories = false)
    {
        Guard.IsNotNull(directory);

        var subDirectories = directory.EnumerateDirectories(pattern,
            new EnumerationOptions()
            {
                RecurseSubdirectories = recurseSubdirectories,
                MatchCasing = MatchCasing.CaseInsensitive,
                MatchType = MatchType.Simple
            });

        // Sorted the same way as Search.
        return subDirectories.OrderBy(x => x.FullName);
    }

    /// <summary>
    /// Iterates up <paramref name="levels"/> parent levels.
    /// </summary>
    /// <param name="directory">The directory to get the parent levels from.</param>
    /// <param name="levels">How many levels to iterate upwards.</param>
    /// <returns>A <see cref="DirectoryInfo"/> instance representing the <paramref name="directory"/> <paramref name="levels"/> up.</returns>
    public static DirectoryInfo? ParentDirectory(this DirectoryInfo? directory, int levels)
    {
        // Stops once Parent is null, so climbing past the root returns null. A levels value of
        // zero or less returns directory itself.
        for (var i = 0; i < levels && directory is not null; directory = directory.Parent, i++) ;
        return directory;
    }

    /// <summary>
    /// Creates a unique directory.
    /// </summary>
    /// <param name="directory">The directory for which to append to.</param>
    /// <param name="prefix">The prefix of the random directory.</param>
    /// <returns>A newly created <see cref="DirectoryInfo"/>.</returns>
    public static DirectoryInfo NewRandomDirectory(this DirectoryInfo? directory, string? prefix = null)
    {
        ArgumentNullException.ThrowIfNull(directory);

        var d = new DirectoryInfo(UniquePath(directory, prefix));
        d.Create();
        return d;
    }

    /// <summary>
    /// Creates a unique file path.
    /// </summary>
    /// <param name="directory">The directory for which to append to.</param>
    /// <param name="prefix">The prefix of the random file.</param>
    /// <returns>A newly created <see cref="FileInfo"/>.</returns>
    public static FileInfo NewRandomFile(this DirectoryInfo? directory, string? prefix = null)
    {
        ArgumentNullException.ThrowIfNull(directory);

        // Only a path is produced; nothing is created on disk.
        var filePath = UniquePath(directory, prefix);
        return new FileInfo(filePath);
    }

    private static string UniquePath(this DirectoryInfo directory, string? prefix = null)
    {
        // Dots in the random name are replaced so the result has no extension.
        prefix ??= Path.GetRandomFileName().Replace(".", "_", StringComparison.InvariantCulture);
        var baseName = Path.Combine(directory.FullName, prefix);
        var i = 0;
        var path = baseName;

        // Suffixes count up from the base name, e.g. "x", then "x_1", "x_2", until
        // PathHelper.TryGetInfo returns false.
        while (PathHelper.TryGetInfo(path, out _))
        {
            path = $"{baseName}_{++i}";
        }

        return path;
    }
}

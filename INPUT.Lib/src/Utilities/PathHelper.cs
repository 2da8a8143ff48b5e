/*
 * Builds and resolves file-system paths: adding text around file names, forcing extensions,
 * converting between relative and absolute forms, finding names not yet taken on disk, and probing
 * whether a path exists and what it is. Most methods are string work over System.IO.Path; the
 * unique-name methods and the probes read the disk, and GetGuidBasedTempPathFileName also creates
 * a folder.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace INPUT.Lib.Utilities;

public static class PathHelper
{
    /// <summary>
    /// Keeps only the file name and places it in a folder named after the Guid under tempDirectory,
    /// creating that folder so the caller can write straight away.
    /// </summary>
    public static string GetGuidBasedTempPathFileName(string filePath, Guid id, string tempDirectory)
    {
        FileInfo file = new FileInfo(filePath);
        string path = Path.Combine(tempDirectory, id.ToString(), file.Name);

        var folder = new FileInfo(path).Directory;
        folder?.Create();
        return path;
    }

    /// <summary>
    /// Inserts text before the extension, so "a/b.txt" with " (1)" becomes "a/b (1).txt".
    /// </summary>
    public static string AppendFileName(string filePath, string toAppend)
    {
        string? directoryPath = Path.GetDirectoryName(filePath);
        string fileName = Path.GetFileNameWithoutExtension(filePath);
        string extension = Path.GetExtension(filePath);

        // GetDirectoryName gives null for a root or null input, and Path.Combine throws on null,
        // so it becomes empty.
        directoryPath ??= "";

#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
        return Path.Combine(directoryPath, fileName + toAppend + extension);
    }

    public static string PrependFileName(string filePath, string toPrepend)
    {
        string? directoryPath = Path.GetDirectoryName(filePath);
        string fileName = Path.GetFileNameWithoutExtension(filePath);
        string extension = Path.GetExtension(filePath);

        directoryPath ??= "";

        return Path.Combine(directoryPath, toPrepend + fileName + extension);
#pragma warning restore HAA0601 // Value type to reference type conversion causing boxing allocation
    }

    /// <summary>
    /// Keeps the output folder and prefixes the file name, so "out/x.mp4" with "in" becomes
    /// "out/in_x.mp4".
    /// </summary>
    public static string PrependInputFileNameToOutputNodePath(string outputNodePath, string filePath)
    {
        return Path.Combine(Path.GetDirectoryName(outputNodePath) ?? "", filePath + "_" + Path.GetFileName(outputNodePath));
    }

    public static string PrependCharsToOutputNodePath(string outputNodePath, string charsToPrepend)
    {
        return Path.Combine(Path.GetDirectoryName(outputNodePath) ?? "", charsToPrepend + "_" + Path.GetFileName(outputNodePath));
    }

    /// <summary>
    /// The check ignores case, so "clip.MP4" with "mp4" is returned unchanged while "clip" becomes
    /// "clip.mp4".
    /// </summary>
    public static string EnsureExtension(string path, string extension)
    {
        if (!extension.StartsWith('.'))
        {
            extension = "." + extension;
        }

        if (!path.EndsWith(extension, StringComparison.InvariantCultureIgnoreCase))
        {
            path = path + extension;
        }
        return path;
    }

    public static bool IsDiskFull(Exception ex)
    {
        const int ERROR_HANDLE_DISK_FULL = 0x27;
        const int ERROR_DISK_FULL = 0x70;

        // The low 16 bits of the HRESULT hold the Win32 error code compared against the two
        // disk-full codes.
        int errorCode = Marshal.GetHRForException(ex) & 0xFFFF;

        return errorCode is ERROR_HANDLE_DISK_FULL or ERROR_DISK_FULL;
    }

    /// <summary>
    /// Gets a MediaInputPath (relative path) given a path to a file
    /// </summary>
    /// <param name="absolutePath">The absolute path to the file</param>
    /// <param name="relativeTo">The path that you want to know the relative path from. This must be a file path (which can be a non-existing path), and not the path of a folder</param>
    public static string? GetRelativeFilePath(string absolutePath, string relativeTo)
    {
        // A string that is not already an absolute URI is resolved against the current directory
        // so both sides can be compared as URIs.
        static Uri CreateUri(string str)
        {
            if (!Uri.TryCreate(str, UriKind.Absolute, out var uri))
            {
                uri = new Uri(Path.GetFullPath("./" + str), UriKind.Absolute);
            }
            return uri;
        }

        var absoluteUri = CreateUri(absolutePath);
        var relativeToUri = CreateUri(relativeTo);

        var relativeUri = relativeToUri.MakeRelativeUri(absoluteUri);
        // MakeRelativeUri yields an absolute URI when the two share no base, such as different
        // drives, and that case gives null.
        if (relativeUri.IsAbsoluteUri)
        {
            return null;
        }

        // Removes percent-escapes such as %20 and turns forward slashes into the platform
        // separator.
        return Uri.UnescapeDataString(relativeUri.ToString()).Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
    }

    public static string? GetAbsolutePath(string relativePath, string relativeTo)
    {
        try
        {
            // Two rooted paths give null; otherwise relativePath is combined with the folder of
            // relativeTo, and any exception also gives null.
            if (IsPathRooted(relativePath) && IsPathRooted(relativeTo))
            {
                return null;
            }

            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(relativeTo) ?? "", relativePath));
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Besides rooted file paths, any string that parses as an absolute URI counts as rooted.
    /// </summary>
    private static bool IsPathRooted(string path)
    {
        if (Path.IsPathRooted(path))
        {
            return true;
        }

        if (Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out var uri))
        {
            return uri.IsAbsoluteUri;
        }

        return false;
    }

    /// <summary>
    /// Every candidate is built from the original name, so "a.txt" is followed by "a (1).txt", then
    /// "a (2).txt"; nothing is created on disk.
    /// </summary>
    public static string GetUniqueFileName(string filePath)
    {
        string folderPath = filePath;
        string backup = folderPath;

        int iterator = 0;
        while (File.Exists(backup))
        {
            string oldFolderPath = folderPath;
            backup = PathHelper.AppendFileName(oldFolderPath, $" ({++iterator})");
        }

        return backup;
    }

    public static string GetUniqueDirectoryName(string directoryPath)
    {
        // Trailing separators are trimmed so the counter attaches to the folder name: "out/"
        // becomes "out (1)".
        directoryPath = directoryPath.TrimEnd([Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar]);

        string backup = directoryPath;

        int iterator = 0;
        while (Directory.Exists(backup))
        {
            string oldPath = directoryPath;
#pragma warning disable HAA0603 // Delegate allocation from a method group
            backup = oldPath + $" ({++iterator})";
#pragma warning restore HAA0603 // Delegate allocation from a method group
        }

        return backup;
    }

    /// <summary>
    /// Returns the file name alone, starting the counter at 1 only if the plain name is taken in
    /// directory.
    /// </summary>
    public static string GetNextAvailableFilename(string directory, string filename)
    {
        if (!File.Exists(Path.Combine(directory, filename)))
        {
            return filename;
        }

        string output;
        int iterator = 0;
        do
        {
            iterator++;
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
            output = AppendFileName(filename, " (" + iterator + ")");
#pragma warning restore HAA0601 // Value type to reference type conversion causing boxing allocation
        }
        while (File.Exists(Path.Combine(directory, output)));
        return output;
    }

    public static string GetNextAvailableFilePath(string directory, string filename)
    {
        string target = GetNextAvailableFilename(directory, filename);
        return Path.Combine(directory, target);
    }

    public static bool IsDirectory([NotNullWhen(true)] string? path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return false;
        }

        try
        {
            // Only IOException, which covers missing files and folders, is turned into false;
            // other exceptions propagate.
            return File.GetAttributes(path).HasFlag(FileAttributes.Directory);
        }
        catch (IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// True for files and directories alike.
    /// </summary>
    public static bool Exists([NotNullWhen(true)] string? path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return false;
        }

        try
        {
            File.GetAttributes(path);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    public static bool TryGetInfo([NotNullWhen(true)] string? path, [NotNullWhen(true)] out FileSystemInfo? info)
    {
        info = null;
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        // The directory check runs first, so a path naming a directory yields DirectoryInfo; null
        // or empty gives false.
        var directory = new DirectoryInfo(path);
        if (directory.Exists)
        {
            info = directory;
        }
        else
        {
            var file = new FileInfo(path);
            if (file.Exists)
            {
                info = file;
            }
        }

        return info != null;
    }
}

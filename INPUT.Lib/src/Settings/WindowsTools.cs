/*
 * Locates tool executables on Windows and caches each path the first time its property is read.
 * Each property passes a file pattern, and optionally a subfolder and an architecture, to Find.
 * Find builds a list of candidate directories for that architecture and returns the first matching
 * file.
 */
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Settings;

[SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
internal class WindowsTools : IExternalTools
{
    /// <summary>
    /// These hold the cached results; a null result is not kept, so a tool that was not found is
    /// searched for again on every read.
    /// </summary>
    private string? ffmpeg;
    private string? ffmpegArchived;
    private string? ffmpegX86;
    private string? bmxTransWrap;
    private string? imageAlignment;
    private string? mediaInfo;
    private string? graphStudio;
    private string? exif;
    private string? hxd;
    public string FFmpeg => ffmpeg ?? (ffmpeg = Find("ffmpeg*.exe"));

    public string FFmpegArchived => ffmpegArchived ?? (ffmpegArchived = Find("Archived", "ffmpeg*.exe"));
    public string FFmpegX86 => ffmpegX86 ?? (ffmpegX86 = Find(Architecture.x86, "ffmpeg*.exe"));

    public string BmxTransWrap => bmxTransWrap ?? (bmxTransWrap = Find(Architecture.Any, "bmxtranswrap.exe"));

    public string ImageAlignment =>
        imageAlignment ?? (imageAlignment = Find(Architecture.Any, "ImageAlignment.exe"));

    public string MediaInfo => mediaInfo ?? (mediaInfo = Find(Architecture.Any, "MediaInfo", "MediaInfo.exe"));

    public string GraphStudio => graphStudio ?? (graphStudio = Find(Architecture.Any, "graphstudionext.exe"));

    public string Exif => exif ?? (exif = Find(Architecture.Any, "exiftool.exe"));

    public string Hxd => hxd ?? (hxd = Find(Architecture.Any, "HxD.exe"));

    /// <summary>
    /// Uses the bitness of the process: a 64-bit process searches the win-x64 folders, and any
    /// other process searches the win-x86 folders.
    /// </summary>
    private static string Find(params string[] paths) =>
        Find(Environment.Is64BitProcess ? Architecture.x64 : Architecture.x86, paths);

    private static string Find(Architecture architecture, params string[] paths)
    {
        IEnumerable<string> BaseDirectories(string winFolder)
        {
            // Search order is runtimes/<winFolder>, then runtimes/native/<winFolder>, then the app
            // base directory, then the native DLL search directories, then PATH; the first match
            // wins.
            var collection = new List<string>
            {
                Path.Combine(AppContext.BaseDirectory, "runtimes", winFolder),
                Path.Combine(AppContext.BaseDirectory, "runtimes", "native", winFolder),
                AppContext.BaseDirectory
            };
            collection.AddRange(SearchPaths(AppContext.GetData("NATIVE_DLL_SEARCH_DIRECTORIES")?.ToString()));
            collection.AddRange(SearchPaths(Environment.GetEnvironmentVariable("PATH")));
            return collection;
        }
        
        try
        {
            // Architecture.Any and any value other than x86 or x64 map to the plain "win" folder.
            var winFolder = architecture switch
            {
                Architecture.x86 => "win-x86",
                Architecture.x64 => "win-x64",
                _ => "win",
            };
            // Missing directories are skipped; the query is lazy, so it stops at the first hit,
            // and FirstOrDefault returns null when no folder has a match.
            return BaseDirectories(winFolder)
                .Where(Directory.Exists)
                .SelectMany(folder =>
                {
                    // Path.Combine joins the parts into one pattern relative to the folder; e.g.
                    // ("MediaInfo", "MediaInfo.exe") becomes MediaInfo\MediaInfo.exe, so that file
                    // is looked for in a subfolder of each candidate.
                    var find = Path.Combine(paths);
                    return Directory.EnumerateFiles(folder, find, SearchOption.TopDirectoryOnly);
                })
                .FirstOrDefault();

        }
        catch (IOException ex)
        {
            // Only an IOException during the search becomes a null result; other exceptions, such
            // as UnauthorizedAccessException, propagate to the caller.
            return null!;
        }
    }

    /// <summary>
    /// Splits on the platform path separator and drops empty and whitespace-only entries; e.g.
    /// "C:\a;; ;C:\b" gives C:\a and C:\b, and null gives nothing.
    /// </summary>
    internal static IEnumerable<string> SearchPaths(string? searchPaths) =>
        (searchPaths?.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries) ??
         Array.Empty<string>()).Where(p => !string.IsNullOrWhiteSpace(p));
}

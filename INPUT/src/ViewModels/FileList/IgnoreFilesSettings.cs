namespace INPUT.ViewModels.FileList;

/// <summary>
/// User settings for the files the file list leaves out when paths are added. The defaults list no
/// extensions and no size.
/// </summary>
public class IgnoreFilesSettings
{
    /// <summary>
    /// Extensions that are never added to the file list (with or without the leading dot).
    /// </summary>
    public string[] Extensions { get; set; } = [];

    /// <summary>
    /// Whether empty files and files of one repeated byte are left out.
    /// </summary>
    public bool EmptyFiles { get; set; }

    /// <summary>
    /// Files up to this many kilobytes (of 1000 bytes) are left out.
    /// </summary>
    public int SmallerFiles { get; set; }

    /// <summary>
    /// Extensions (with the dot) that the small-file rule does not apply to.
    /// </summary>
    public static IReadOnlySet<string> SmallerFileExclusions { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
}

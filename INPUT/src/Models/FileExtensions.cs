namespace INPUT.Models;

/// <summary>
/// File extensions (without the dot) of the files the app writes.
/// </summary>
public static class FileExtensions
{
    /// <summary>A court package: the project and its files in one archive.</summary>
    public const string PackageFileTypeFilter = "zip";
}

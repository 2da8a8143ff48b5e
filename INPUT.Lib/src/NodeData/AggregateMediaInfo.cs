/*
 * Describes a media item made of several related files, given as a media type and a list of paths.
 * GetCommonRootPath finds the leading directory prefix shared by all paths. CompressIntoZipAsync
 * uses that prefix to store each file in a zip under its path relative to it. The JSON constructor
 * and Default both give an empty instance of type None.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;

namespace INPUT.Lib.NodeData;

public record AggregateMediaInfo(AggregateMediaType MediaType, IReadOnlyList<RelatedPath> RelatedFiles)
{
    [JsonConstructor]
    public AggregateMediaInfo() : this(AggregateMediaType.None, Array.Empty<RelatedPath>())
    { }

    public static AggregateMediaInfo Default { get; } = new();

    public string GetCommonRootPath()
    {
        if (RelatedFiles.Count == 0) {
            return string.Empty;
        }

        // With a single file, Aggregate returns that path unchanged, so the root is the whole
        // path, not its folder.
        return RelatedFiles
            .Select(file => file.Path)
            .Aggregate(
                (current, next) => {
                    var len = Math.Min(current.Length, next.Length);
                    var matchPos = 0;

                    // Walks the separator positions in current, starting at 0. For "C:\a\b.mp4"
                    // and "C:\a\c.mp4", pos goes 0, 2, 4, then -1, and matchPos ends at 5, giving
                    // "C:\a\".
                    for (var pos = 0; pos >= 0 && pos < len; pos = current.IndexOfAny(['\\', '/'], pos + 1)) {
                        // Stops when the text before the separator differs, or when next has a
                        // different character where current has the separator.
                        if (current[..pos] != next[..pos] || (pos > 0 && current[pos] != next[pos])) {
                            break;
                        }

                        // Keeps the separator inside the root. At pos 0 nothing has matched yet.
                        matchPos = pos == 0 ? pos : pos + 1;
                    }

                    return current[..matchPos];
                });
    }

    /// <summary>
    /// Packs every related file into one zip named <paramref name="name"/> in the output folder, each under its
    /// path below the common root. Null when there are no related files.
    /// </summary>
    public async Task<FileInfo?> CompressIntoZipAsync(DirectoryInfo outputDirectory, string name, CancellationToken token)
    {
        if (RelatedFiles.Count == 0) {
            return null;
        }

        var root = GetCommonRootPath();
        // FileInfo.Create overwrites any existing zip with the same name.
        var zipFile = new FileInfo(System.IO.Path.Combine(outputDirectory.FullName, name + ".zip"));
        await using (var stream = zipFile.Create())
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create)) {
            foreach (var related in RelatedFiles) {
                // Cancellation is checked between files, so a zip already begun stays on disk when
                // the exception is thrown.
                token.ThrowIfCancellationRequested();
                // Strips the root, so "C:\a\b.mp4" under "C:\a\" becomes "b.mp4". A path no longer
                // than the root, as in the single-file case, falls back to its file name.
                var entryName = related.Path.Length > root.Length ? related.Path[root.Length..] : System.IO.Path.GetFileName(related.Path);
                await using var entryStream = archive.CreateEntry(entryName.Replace('\\', '/')).Open();
                await using var source = File.OpenRead(related.Path);
                await source.CopyToAsync(entryStream, token).ConfigureAwait(false);
            }
        }

        // Refresh makes Length and Exists reflect the file just written.
        zipFile.Refresh();
        return zipFile;
    }
}

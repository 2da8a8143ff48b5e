/*
 * Describes one aggregated input: a path, its aggregate media type and the ordered list of related
 * file paths it groups, with Name and Path both starting as the given path. When no related paths
 * are passed and the path names an existing directory, the constructor fills the list itself and
 * sets IsOpaqueFormat. An existing file or a missing path with an empty list keeps the empty list.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser;

public record AggregatedFileInfo
{
    /// <summary>
    /// The cast to IEnumerable is what selects the other constructor; without it the array argument
    /// would bind back to this params constructor and recurse.
    /// </summary>
    public AggregatedFileInfo(string path, AggregateMediaType aggregateInputNodeType, params RelatedPath[] aggregatedFilePaths)
        : this(path, aggregateInputNodeType, (IEnumerable<RelatedPath>)aggregatedFilePaths)
    {
    }

    public AggregatedFileInfo(string path, AggregateMediaType aggregateInputNodeType, IEnumerable<RelatedPath> aggregatedFilePaths)
    {
        Name = path;
        Path = path;
        AggregateInputNodeType = aggregateInputNodeType;
        AggregatedFilePaths = aggregatedFilePaths.ToList();
        if (AggregatedFilePaths.Count == 0 && PathHelper.TryGetInfo(path, out var info))
        {
            if (info is DirectoryInfo otherDirectory)
            {
                IsOpaqueFormat = true;
                // Every file in every subfolder is listed, sorted by full path, so the order stays
                // the same between runs on the same tree.
                AggregatedFilePaths = otherDirectory
                    .EnumerateFiles("*", SearchOption.AllDirectories)
                    .OrderBy(x => x.FullName)
                    .Select(x => new RelatedPath(x.FullName)).ToList();
            }
        }
    }

    public string Name { get; init; }

    public string Path { get; init; }

    public AggregateMediaType AggregateInputNodeType { get; init; }

    public bool IsOpaqueFormat { get; init; }

    public List<RelatedPath> AggregatedFilePaths { get; init; } = new List<RelatedPath>();
}

using System.Text.RegularExpressions;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.Av3.Models;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

public partial class Av3Aggregate : IAggregateFormat, IAggregateBuilder
{
    /// <summary>
    /// Files ending in .wav or .mp4 are left out entirely, so they are neither grouped nor added as
    /// related paths.
    /// </summary>
    [GeneratedRegex(@"\.(?:wav|mp4)$", RegexOptions.IgnoreCase)]
    private static partial Regex IsAuxiliaryFile();

    [GeneratedRegex(@"\.av3$", RegexOptions.IgnoreCase)]
    private static partial Regex IsAv3();

    [GeneratedRegex(@"m\.xml$", RegexOptions.IgnoreCase)]
    private static partial Regex IsAv3Meta();

    AggregateMediaType IAggregateBuilder.MediaType => AggregateMediaType.AV3;

    /// <summary>How the AV3 parts are joined into one file is not part of the source.</summary>
    Task<FileInfo> IAggregateBuilder.BuildSingleFileAsync(AggregateMediaInfo aggregate, DirectoryInfo outputDirectory, CancellationToken token)
        => throw new NotSupportedException("Joining the AV3 parts into one file is not part of the source.");

    /// <summary>
    ///     根据实际的测试文件将 .av3 和 m.xml 结尾的文件作为主文件聚合
    ///     其后缀如下解释：
    ///     - Av3: 视频体，需要解码
    ///     - Av3.xml: 元数据，编号记录在此
    ///     - wav/mp4: 音视频副本
    ///     - stream.xml: 后缀相似的文件，通常是视频音频的基础信息，可以忽略
    /// </summary>
    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Only .av3 and m.xml files become primary candidates. Every other file ends up in the
        // related list.
        var files = new List<FileInfo>();
        var related = new List<RelatedPath>();
        // Sorting by full path keeps grouping stable, so the first file of a group is the same on
        // every run.
        directory
            .EnumerateFiles("*", SearchOption.AllDirectories)
            .OrderBy(x => x.FullName)
            .Where(x => !IsAuxiliaryFile().IsMatch(x.Name))
            .ForEach(x =>
                {
                    if (IsAv3().IsMatch(x.Name) || IsAv3Meta().IsMatch(x.Name))
                        files.Add(x);
                    else
                        related.Add(new RelatedPath(x.FullName));
                });

        // Without at least one .av3 body, no groups are produced, even if metadata files exist.
        if (!files.Any(x => IsAv3().IsMatch(x.Name)))
            return [];

        var aggregatedFiles = new List<AggregatedFileInfo>();
        // Groups are built from the m.xml files only. Files from several folders with the same
        // EventId end up in one group.
        var groups = files.Where(x => IsAv3Meta().IsMatch(x.Name))
            .Select(file => (File: file, Meta: Av3Meta.Load(file)))
            .GroupBy(x => x.Meta.EventId);
        aggregatedFiles.AddRange(
            groups.Select(group =>
            {
                // Metadata with no EventId cannot be grouped, so it is dropped by the OfType
                // filter below.
                if (group.Key is null)
                    return null;

                var files = group
                    .SelectMany(pair =>
                    {
                        var file = pair.File;
                        var files = GetMetaFiles(pair.Meta, file.Directory)
                            .ToList();
                        // Each metadata file is placed ahead of the files it lists, keeping
                        // meta/body pairs together.
                        files.Insert(0, new RelatedPath(file.FullName));
                        return files;
                    })
                    .ToList();

                return new AggregatedFileInfo(group.First()
                    .File.FullName, AggregateMediaType.AV3)
                {
                    Name = group.Key,
                    AggregatedFilePaths = [..files, ..related]
                };
            }).OfType<AggregatedFileInfo>());

        return aggregatedFiles;
    }

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        var meta = Av3Meta.Load(file);
        // Returns null when the file has no readable EventId, or when none of the files it lists
        // exist.
        if (meta?.EventId == null) return null;

        var directory = file.Directory;
        var files = GetMetaFiles(meta, directory).ToList();
        if (files.Count == 0) return null;

        files.Insert(0, new RelatedPath(file.FullName));
        return new AggregatedFileInfo(
            file.FullName,
            AggregateMediaType.AV3)
        {
            Name = meta.EventId,
            AggregatedFilePaths = files
        };
    }

    /// <summary>
    /// Listed names are resolved against the metadata file's own folder. Entries with no name, or
    /// whose file is missing, are skipped, so the result may be empty.
    /// </summary>
    private static IEnumerable<RelatedPath> GetMetaFiles(Av3Meta av3Meta, DirectoryInfo? directory)
    {
        var groupFiles = av3Meta.Files;
        if (groupFiles is null)
            yield break;
        if (directory is null)
            yield break;

        foreach (var f in groupFiles)
        {
            var fileName = f?.FName;
            if (fileName is null) continue;
            var path = Path.Combine(directory.FullName, fileName);
            if (!File.Exists(path)) continue;
            var relatedPath = new RelatedPath(path)
            {
                Channel = f!.ChannelName,
                StreamType = f.StreamType
            };
            yield return relatedPath;
        }
    }
}

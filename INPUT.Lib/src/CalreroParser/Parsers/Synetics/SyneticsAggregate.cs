/*
 * Groups Synetics recordings on disk into aggregates and hands them to an ISyneticsParser for
 * carving. Directory aggregation scans either a date-like folder's subfolders or the folder itself
 * for "_1" files, and builds a file aggregate from each one. A file aggregate collects the _1, _2
 * and _4 siblings whose headers match the Synetics identifier. Parse accepts only Synetics
 * aggregate info with at least one related file and carves those files.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using System.IO;
using System.Text.RegularExpressions;

namespace INPUT.Lib.CalreroParser.Parsers.Synetics;

public partial class SyneticsAggregate(ISyneticsParser parser) : IAggregateFormat, IDirectoryFormat
{
    private readonly ISyneticsParser Parser = parser;

    public string Name => "Synetics";

    public IEnumerable<string> KnownExtensions =>
        [
            "synav"
        ];

    public bool Supports(BaseFileInputNodeData nodeData)
    {
        return nodeData is not null
            && nodeData.AggregateInfo is { MediaType: AggregateMediaType.Synetics } aggregate
            && aggregate.RelatedFiles is { Count: > 0 };
    }

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // A name of four, two and two digits joined by hyphens marks a folder of recording
        // subfolders, so each child directory is scanned instead of the folder itself.
        var folders = FolderNamePattern().IsMatch(directory.Name)
            ? directory.GetDirectories().Select(d => d)
            : [directory];

        var aggregates = from d in folders
                         from f in d.Search("*_1.synav")
                         let a = Aggregate(f)
                         where a is not null
                         select a;

        // The query is lazy; ToList forces every file aggregate to be built, and only whether any
        // paths came back decides the result.
        var allFiles = aggregates.SelectMany(x => x.AggregatedFilePaths).ToList();

        if (allFiles.Count is > 0)
        {
            // At most one aggregate is yielded, covering the whole directory, and it carries no
            // related files.
            yield return new(directory.FullName, AggregateMediaType.Synetics, []);
        }
    }

    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        var directory = file.Directory;

        Guard.IsNotNull(directory);

        var name = file.Name;

        FileInfo? TryFindFile(string replace)
        {
            // Swaps the trailing digits for the given number, so "cam_7.synav" with
            // "${name}2${ext}" becomes "cam_2.synav"; a name the pattern does not match comes back
            // unchanged, so every lookup then targets the file itself.
            var pattern = FileNamePattern().Replace(name, replace);

            var found = directory.Search(pattern).FirstOrDefault();

            if (found is not { Exists: true } || !IsSyneticsFile(found))
                return null;

            return found;
        }

        var first = TryFindFile("${name}1${ext}");
        var second = TryFindFile("${name}2${ext}");

        // The second file is kept only when the first was also found.
        IReadOnlyList<FileInfo> fileList = (first, second)
            switch
        {
            (FileInfo firstFile, FileInfo secondFile) => [firstFile, secondFile]
            ,

            (FileInfo firstFile, _) => [firstFile]

            ,
            _ => []
        };

        // The fourth file is appended whether or not the first two exist.
        if (TryFindFile("${name}4${ext}") is FileInfo fourth)
        {
            fileList = [.. fileList, fourth];
        }

        if (fileList.Count is 0)
            return null;

        return new(file.FullName, AggregateMediaType.Synetics,
            [.. fileList.Select(x => new RelatedPath(x.FullName))]);
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData is not
            {
                AggregateInfo:
                {
                    MediaType: AggregateMediaType.Synetics,
                    RelatedFiles: [_, ..]
                }
            })
        {
            throw new ArgumentException("The node data is not an " + Name + " aggregate.", nameof(nodeData));
        }

        var files = from f in nodeData.AggregateInfo.RelatedFiles.WithCancellation(options.Cancellation)
                    select new FileInfo(f.Path);

        return Task.FromResult(
            new CalreroParseResult(nodeData.FilePath)
            {
                Status = CalreroParseResult.ParseResultStatus.Success,
                ParsedSegments = [.. Parser.Carve(files, options)]
            });
    }

    /// <summary>
    /// Finds Synetics file names.
    /// </summary>
    [GeneratedRegex(@"^(?<name>.+_)\d+(?<ext>\.synav)$", RegexOptions.Compiled | RegexOptions.IgnoreCase, "en-US")]
    public static partial Regex FileNamePattern();

    [GeneratedRegex(@"^\d{4}-\d{2}-\d{2}$", RegexOptions.Compiled | RegexOptions.IgnoreCase, "en-US")]
    public static partial Regex FolderNamePattern();

    /// <summary>
    /// Compares the start of the file's content with the SyneticsIndex identifier; the stream is
    /// disposed when the method returns.
    /// </summary>
    internal static bool IsSyneticsFile(FileInfo file)
    {
        using var stream = file.OpenRead();

        return stream.MatchesPattern(SyneticsIndex.Identifier.Span);
    }
}

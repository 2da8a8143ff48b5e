/*
 * Finds Airship recordings on disk and wraps them as aggregate records. A recording is an .idx
 * file with an .mpg of the same base name, and the index must end in a fixed signature. Later,
 * Parse takes such a record, reopens only its .idx entries as AirshipInputFile objects and passes
 * them to the injected parser to build segments.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public class AirshipAggregate : IAggregateFormat, IDirectoryFormat
{
    public AirshipAggregate(IAirshipParser parser)
    {
        Name = "Airship";
        Parser = parser ?? throw new ArgumentNullException(nameof(parser));
    }

    public string Name { get; }
    private IAirshipParser Parser { get; }

    /// <summary>
    /// Returns false for null node data, for any other media type, or for an empty related-file
    /// list.
    /// </summary>
    public bool Supports(BaseFileInputNodeData nodeData) =>
        nodeData?.AggregateInfo is { MediaType: AggregateMediaType.Airship, RelatedFiles.Count: > 0 };

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // If any .idx file found in the directory passes the per-file check, the directory yields
        // exactly one aggregate, covering every file beneath it sorted by full path; otherwise it
        // yields nothing.
        if (directory.Search("*.idx", true).Select(Aggregate).OfType<AggregatedFileInfo>().Any())
        {
            yield return Aggregate(directory, directory.EnumerateFiles("*", SearchOption.AllDirectories).OrderBy(x => x.FullName));
        }
    }

    public AggregatedFileInfo Aggregate(FileInfo file)
    {
        var idxFile = new FileInfo(Path.ChangeExtension(file.FullName, "idx"));
        var mpgFile = new FileInfo(Path.ChangeExtension(file.FullName, "mpg"));

        bool Validate(FileInfo d)
        {
            // The index is accepted only if its final bytes equal this signature.
            var sig = "DIGITALVIDEORECORDERRECORDINGIND"u8;

            using var stream = d.OpenRead();
            stream.Seek(-sig.Length, SeekOrigin.End);
            return CustomParserHelpers.MatchesPattern(stream, sig);
        }

        // An invalid pair returns null, which the directory overload filters out with OfType; a
        // valid pair records the given file and the .mpg as related paths.
        return !idxFile.Exists || !mpgFile.Exists || !Validate(idxFile) ? null! : Aggregate(file, [file, mpgFile]);
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related) =>
        new(source.FullName, AggregateMediaType.Airship, related.Select(x => new RelatedPath(x.FullName)).ToArray());

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.Airship, RelatedFiles: { Count: > 0 } relatedFiles } })
        {
            throw new ArgumentException($"The node data is not an {Name} aggregate.", nameof(nodeData));
        }

        // Only .idx entries are parsed, and files that AirshipInputFile.Parse rejects as null are
        // dropped; the query runs lazily when the parser's output is listed.
        var relatedFileOnly = relatedFiles
            .Where(static f => string.Equals(".idx", Path.GetExtension(f.Path), StringComparison.OrdinalIgnoreCase))
            .Select(static related => new FileInfo(related.Path))
            .Select(AirshipInputFile.Parse)
            .OfType<AirshipInputFile>();

        return Task.FromResult(new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = Parser.Parse(relatedFileOnly, options).ToList()
        });
    }
}

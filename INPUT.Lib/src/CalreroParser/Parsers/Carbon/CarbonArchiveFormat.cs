/*
 * Turns a file node into a parse result by opening the file, parsing it as a Carbon container and
 * adding the segments carved from it. The result is marked successful whenever no exception is
 * thrown on the way.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

public class CarbonArchiveFormat : IFileFormat
{
    public string Name => "Carbon Archive";
    public IEnumerable<string> KnownExtensions => ["car"];
    public bool Supports(Stream stream) => CarbonContainer.Supports(stream);

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info)
            || info is not FileInfo { Exists: true } fileInfo)
        {
            throw new FileNotFoundException(Name + " cannot convert.", nodeData.FilePath);
        }

        using var stream = fileInfo.OpenRead();
        var container = new CarbonContainer().Parse(stream);
        var result = new CalreroParseResult(fileInfo.FullName)
        {
            Status = CalreroParseResult.ParseResultStatus.Success
        };
        // Carving has to finish here, because the stream is disposed when the method returns.
        result.ParsedSegments.AddRange(container.Carve(stream, options));
        return Task.FromResult(result);
    }
}

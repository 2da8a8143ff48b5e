/*
 * Recognises DCR files by the "HGCRLCRS" byte pattern. It parses the header through a BinaryReader
 * and hands the same stream to DcrDataParser, which writes a merged AVI into the temporary
 * directory. The result points at that file, which is not deleted here.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.DCR;

public class DcrFormat : IFileFormat
{
    public string Name => "DCR";

    public IEnumerable<string> KnownExtensions => ["dcr"];

    public bool Supports(Stream stream)
    {
        return stream.MatchesPattern("HGCRLCRS"u8);
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Anything that is not an existing file, such as a directory path, is rejected before the
        // file is opened.
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var systemInfo) || systemInfo is not FileInfo file || !file.Exists)
            throw new InvalidOperationException($"{Name} cannot convert {nodeData.FilePath}");

        using var stream = file.OpenRead();
        using var reader = new BinaryReader(stream);
        var header = DcrHeader.Parse(reader);

        var parser = new DcrDataParser(stream, header);
        var outputFile = await parser.Carve(options.TemporaryDirectory, options.Cancellation).ConfigureAwait(false);
        
        return new CalreroParseResult(file.FullName, Name)
        {
            MergedFile = outputFile.FullName,
            Status = CalreroParseResult.ParseResultStatus.Success
        };
    }
}

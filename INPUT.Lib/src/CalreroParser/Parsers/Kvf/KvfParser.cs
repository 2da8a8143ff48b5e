using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// The KVF format that FormatDetector.StandardFormats registers. The source holds nothing of its
/// layout, so it claims no file.
/// </summary>
public class KvfParser : IFileFormat
{
    public string Name => "KVF";

    public bool Supports(Stream stream) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The KVF layout is not part of the source.");
}

using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// The Pittasoft format that FormatDetector.StandardFormats registers. The source holds nothing of its
/// layout, so it claims no file.
/// </summary>
public class PittasoftFormat : IFileFormat
{
    public string Name => "Pittasoft";

    public bool Supports(Stream stream) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The Pittasoft layout is not part of the source.");
}

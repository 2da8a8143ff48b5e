using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Vision;

/// <summary>
/// The Vision format that FormatDetector.StandardFormats registers. The source holds nothing of its
/// layout, so it claims no file.
/// </summary>
public class VisionParser : IFileFormat
{
    public string Name => "Vision";

    public bool Supports(Stream stream) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The Vision layout is not part of the source.");
}

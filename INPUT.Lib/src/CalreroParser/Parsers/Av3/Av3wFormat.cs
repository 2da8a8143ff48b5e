using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// The Av3w format that FormatDetector.StandardFormats registers. The source holds nothing of its
/// layout, so it claims no file.
/// </summary>
public class Av3wFormat : IFileFormat
{
    public string Name => "Av3w";

    public bool Supports(Stream stream) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The Av3w layout is not part of the source.");
}

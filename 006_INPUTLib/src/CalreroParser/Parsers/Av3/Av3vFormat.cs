using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// The AV3 video (Av3v) format that FormatDetector.StandardFormats registers. The source holds nothing of its
/// layout, so it claims no file.
/// </summary>
public class Av3vFormat : IFileFormat
{
    public string Name => "AV3 video (Av3v)";

    public bool Supports(Stream stream) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The AV3 video (Av3v) layout is not part of the source.");
}

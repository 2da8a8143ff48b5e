using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Motorola;

/// <summary>
/// The Motorola aggregate that DI and FormatDetector register. The source holds nothing of the
/// Motorola files' names or layout, so it groups no files and claims no input.
/// </summary>
public class MotorolaAggregate : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "Motorola";

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory) => [];

    public AggregatedFileInfo? Aggregate(FileInfo file) => null;

    public bool Supports(BaseFileInputNodeData nodeData) => false;

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
        => throw new NotSupportedException("The Motorola layout is not part of the source.");
}

using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// Represents a CCTV format.
/// </summary>
public interface IFormat
{
    /// <summary>
    /// The name of the format.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Extensions that this single format would commonly use.
    /// </summary>
    public IEnumerable<string> KnownExtensions => [];

    /// <summary>
    /// Asynchronously parses the specified file input node data using the provided format carving options.
    /// </summary>
    /// <param name="nodeData">The input node data containing the file to be parsed. Cannot be null.</param>
    /// <param name="options">The options that control how the file's format is carved and interpreted. Cannot be null.</param>
    /// <returns>A task that represents the asynchronous parsing operation. The task result contains an CalreroParseResult with
    /// the parsed data.</returns>
    Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options);
}

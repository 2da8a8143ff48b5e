using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser;

/// <summary>
/// Auxiliary filter for native directory-backed formats (e.g. Norderio FAF) that
/// need to refine detection based on the inner files of a directory-selected
/// <see cref="BaseFileInputNodeData"/> (e.g. Norderio FMP / Fleet-3 FMP).
/// </summary>
public interface IDirectoryFormat : IFormat
{
    /// <summary>
    /// Checks the inner files of the selected directory to decide whether this format applies.
    /// </summary>
    bool Supports(BaseFileInputNodeData nodeData);
}

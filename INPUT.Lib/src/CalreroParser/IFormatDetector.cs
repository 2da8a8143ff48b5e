/*
 * Chooses the IFormat that matches a BaseFileInputNodeData input.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.CalreroParser;

public interface IFormatDetector
{
    IFormat DetectFormat(BaseFileInputNodeData nodeData);
}

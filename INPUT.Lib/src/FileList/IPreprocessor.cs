/*
 * Asynchronously produces an output directory result for a file node and a transcode format.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;

namespace INPUT.Lib.FileList;

public interface IPreprocessor
{
    Task<PreProcessResult> GetOutputDirectory (FileInputNodeData fileNode, ITranscodeFormat format);
}

/*
 * Contract for asynchronously computing a string hash for one stream index, with progress and
 * cancellation.
 */
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Utilities;

public interface IHashingHelper
{
    Task<string> CalculateStreamHash(VideoFileInfo currentFile, BaseInputNodeData nodeData, int streamIndex,
        IProgress<ProcessingProgress> progress, CancellationToken token);
}

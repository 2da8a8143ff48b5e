/*
 * Decides whether a node qualifies for fast indexing and builds a frame source for a file,
 * reporting progress.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.Indexing;

public interface IIndexFrameSourceFactory
{
    Task<bool> IsFastIndex (INodeData nodeData);
    Task<IndexFrameSourceResult> GetFrameSource (FileInputNodeData file, IProgress<ProcessingProgress> progress, CancellationToken token);
}

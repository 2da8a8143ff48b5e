/*
 * Produces video file info for an input node while reporting progress, and tells whether fast
 * indexing applies.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;

namespace INPUT.Lib.Indexing;

public interface IIndexService
{
    Task<VideoFileInfo> GetFileInfo (
        IInputNodeData node,
        IProgress<ProcessingProgress> progress,
        CancellationToken token);

    Task<bool> IsFastIndex (IInputNodeData node);
}

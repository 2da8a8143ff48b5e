/*
 * Exposes index metadata and streams frame sets asynchronously, observing the cancellation token.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.Indexing;

public interface IIndexFrameSource
{
    IEnumerable<IndexMetadata> Metadata { get; }
    IAsyncEnumerable<IndexFrameSet> LoadFrames (CancellationToken token);
}

/*
 * Saves frames together with index metadata asynchronously, observing the cancellation token.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public interface IIndexWriter
{
    Task SaveFrames (IEnumerable<Frame> frames, IEnumerable<IndexMetadata> metadata, CancellationToken token);
}

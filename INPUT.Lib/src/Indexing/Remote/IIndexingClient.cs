/*
 * Streams index frames asynchronously, either all frames of a stream or a requested frame range.
 */
namespace INPUT.Lib.Indexing.Remote;

public interface IIndexingClient
{
    IAsyncEnumerable<IndexFrame> GetAllStreamFrames (IndexRequest request, CancellationToken token);
    IAsyncEnumerable<IndexFrame> GetStreamFrames (FrameRangeRequest request, CancellationToken token);
}

/*
 * Supplies index frames for a file input node by passing requests to an indexing client. Its
 * metadata marks the index as one to persist with the project.
 */
using System.Collections.Generic;
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using System.Linq;

namespace INPUT.Lib.Indexing;

public class FileNodeIndexFrameSource(
    FileInputNodeData nodeData,
    IIndexingClient client,
    IProgress<ProcessingProgress>? processing = null) : IndexFrameSourceBase(processing)
{
    public FileInputNodeData NodeData { get; } = nodeData;

    public IIndexingClient Client { get; } = client;

    public override IEnumerable<IndexMetadata> Metadata
    {
        get
        {
            yield return new IndexMetadata { Key = "IndexType", Value = nameof(FileNodeIndexFrameSource) };
            yield return new IndexMetadata { Key = "PersistWithProject", Value = bool.TrueString };
        }
    }

    public override UserFileType UserFileType => UserFileType.Ffmpeg;

    protected override IAsyncEnumerable<IndexFrame> LoadAllFrames(CancellationToken token)
    {
        // The request is built from the node's file path and its forced input codec value.
        var request = new IndexRequest()
        {
            FilePath = NodeData.FilePath,
            CodecName = NodeData.ForceInputCodec.GetValue()
        };

        // A null result from the client becomes an empty sequence, so callers never enumerate
        // null.
        return this.Client.GetAllStreamFrames(request, token) ?? AsyncEnumerable.Empty<IndexFrame>();
    }

    public override IAsyncEnumerable<IndexFrame> GetFrames(FrameRangeRequest request, CancellationToken token)
    {
        // The range request is passed to the client unchanged, and a null result also becomes an
        // empty sequence.
        return this.Client.GetStreamFrames(request, token) ?? AsyncEnumerable.Empty<IndexFrame>();
    }
}

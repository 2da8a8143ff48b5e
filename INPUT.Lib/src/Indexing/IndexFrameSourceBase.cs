/*
 * Base for frame sources that turn a subclass's raw IndexFrame sequence into per-stream batches of
 * Frame objects. Subclasses supply LoadAllFrames. LoadFrames drains it in order and groups
 * non-empty frames by stream index, converting each one through the overridable NewFrame. It
 * yields a batch whenever a stream reaches 100 frames, and once the source ends it yields what is
 * left for each stream.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

using Norderio.Ffmpeg;

using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public abstract class IndexFrameSourceBase(IProgress<ProcessingProgress> processing) : ITransientFrameSource, IIndexFrameSource
{
    protected IProgress<ProcessingProgress> Processing { get; } = processing;

    /// <inheritdoc />
    public abstract IEnumerable<IndexMetadata> Metadata { get; }

    /// <inheritdoc />
    public abstract UserFileType UserFileType { get; }

    /// <inheritdoc />
    public abstract IAsyncEnumerable<IndexFrame> GetFrames(FrameRangeRequest request, CancellationToken token);

    protected abstract IAsyncEnumerable<IndexFrame> LoadAllFrames(CancellationToken token);

    /// <summary>
    /// Maps an IndexFrame to a Frame, turning the NoPtsValue sentinel into a null Pts and carrying
    /// over the duration and key-frame override.
    /// </summary>
    protected virtual ValueTask<Frame> NewFrame(IndexFrame frame)
        => ValueTask.FromResult<Frame>(new(frame.PictureNumber, frame.PacketPosition, null, frame.AdjustedTimePosition, frame.Pts == Constants.NoPtsValue ? null : frame.Pts, frame.FrameType, frame.StreamIndex) { Duration = frame.Duration, IsKeyFrameOverride = frame.IsKeyFrameOverride });

    /// <inheritdoc />
    public virtual async IAsyncEnumerable<IndexFrameSet> LoadFrames(
        [EnumeratorCancellation] CancellationToken token
    )
    {
        // load all frames from source
        ConcurrentDictionary<Int32, List<Frame>> frameDataMap = [];
        ProcessingProgress progress = new();

        await foreach (IndexFrame frame in LoadAllFrames(token).ConfigureAwait(false))
        {
            Int32 streamIndex = frame.StreamIndex;
            List<Frame> dataList = frameDataMap.GetOrAdd(streamIndex, static _ => []);

            // Empty frames still trigger a progress report but add nothing to the batch.
            if (!frame.IsEmpty)
            {
                Frame indexFrame = await NewFrame(frame).ConfigureAwait(false);
                dataList.Add(indexFrame);
            }

            if (dataList.Count >= 100)
            {
                yield return new(streamIndex, dataList);
                dataList.Clear();
            }

            Processing?.Report(progress);
        }


        // Yields each stream's remaining partial batch in the dictionary's unspecified order,
        // skipping streams that have no frames left.
        foreach (KeyValuePair<Int32, List<Frame>> pair in frameDataMap)
        {
            if (pair.Value.Count > 0)
            {
                yield return new(pair.Key, pair.Value);
            }
        }
    }
}

/*
 * Serves frames for a parsed multi-segment file. A lazily built index over the parsed segments
 * supplies timestamps and byte positions for new frames, while the frame lists themselves come
 * from the indexing client reading the merged file. Both enumeration methods await the lazy index
 * before anything else, so the first enumeration triggers loading every segment through
 * ParsedIndexSource. Segment frames are filtered and their pts rescaled to the matching stream's
 * time base before the index loads them.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using INPUT.Lib.Indexing;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using Index = INPUT.Lib.Indexing.Index;

namespace INPUT.Lib.CalreroParser;

public class CalreroIndexFrameSource : IndexFrameSourceBase
{
    private IIndexingClient _client;
    /// <summary>
    /// Built once, on the first access of Value: wraps the parse result in ParsedIndexSource,
    /// passes it to the factory, and loads all frames before the index is returned.
    /// </summary>
    private readonly Lazy<ValueTask<Index>> _Index;

    public CalreroIndexFrameSource(CalreroParseResult result, FfmpegMetadata ffmpegData, Func<IIndexFrameSource, Index> indexFactory, IIndexingClient client, IProgress<ProcessingProgress>? processing = null)
        : base(processing)
    {
        _client = client;
        Result = result;
        FfmpegData = ffmpegData;

        _Index = new(async () =>
        {
            var src = new ParsedIndexSource(result, ffmpegData);
            var index = indexFactory(src);
            // Uses CancellationToken.None, so cancelling one enumeration does not cancel the
            // shared index load.
            await index.LoadFramesAsync(CancellationToken.None).ConfigureAwait(false);
            return index;
        });
    }

    public CalreroParseResult Result { get; }

    public FfmpegMetadata? FfmpegData { get; }

    public override IEnumerable<IndexMetadata> Metadata { get => EnumerateMetadata(); }

    /// <summary>
    /// Yields IndexType first, then StreamFile0, StreamFile1 and so on, one entry per parsed
    /// segment in order; the list is rebuilt on every enumeration.
    /// </summary>
    private IEnumerable<IndexMetadata> EnumerateMetadata() { yield return new IndexMetadata { Key = "IndexType", Value = nameof(CalreroIndexFrameSource) }; var streamIndex = 0; foreach (var segment in Result.ParsedSegments) { yield return new IndexMetadata { Key = $"StreamFile{streamIndex++}", Value = segment.FileLocation }; } }
    public override UserFileType UserFileType => UserFileType.AceFormat;

    protected override async ValueTask<Frame?> NewFrame(IndexFrame indexFrame)
    {
        var frame = await base.NewFrame(indexFrame).ConfigureAwait(false);
        // Reading Result blocks until the lazy index has finished loading.
        var index = this._Index.Value.Result;
        var nearestFrame = await index.GetNearestFrameByPts(frame).ConfigureAwait(false);

        // A matching index frame overrides both the timestamp and the original byte position;
        // without a match, only the first frame with no timestamp gets one.
        if (nearestFrame != null)
        {
            frame.Timestamp = nearestFrame.Timestamp;
            frame.ParseTimestamp(null);
            frame.OriginalBytePosition = nearestFrame.OriginalBytePosition;
        }
        else if (frame is { Index: 0, Timestamp: null })
        {
            // the first frame in the file needs to have a timestamp, which should be the first timestamp in the file
            frame.Timestamp = this.Result.StartTime;
        }

        // if it doesn't exist, keep the default

        return frame;
    }

    protected override async IAsyncEnumerable<IndexFrame> LoadAllFrames([EnumeratorCancellation] CancellationToken token)
    {
        await this._Index.Value.ConfigureAwait(false);
        var mergeFilePath = this.Result.MergedFile;
        // With no merged file the source yields nothing, but the index has still been loaded.
        if (string.IsNullOrWhiteSpace(mergeFilePath))
        {
            yield break;
        }

        var request = new IndexRequest { FilePath = mergeFilePath };
        await foreach (var frame in _client.GetAllStreamFrames(request, token).ConfigureAwait(false))
        {
            yield return frame;
        }
    }

    public override async IAsyncEnumerable<IndexFrame> GetFrames(FrameRangeRequest request, [EnumeratorCancellation] CancellationToken token)
    {
        await this._Index.Value.ConfigureAwait(false);
        var mergeFilePath = this.Result.MergedFile;
        if (string.IsNullOrWhiteSpace(mergeFilePath))
        {
            yield break;
        }

        // The with expression copies the request and replaces only FilePath, so the caller's range
        // fields are kept.
        request = request with { FilePath = mergeFilePath };

        await foreach (var frame in _client.GetStreamFrames(request, token).ConfigureAwait(false))
        {
            yield return frame;
        }
    }

    /// <summary>
    /// Adapts the parse result to IIndexFrameSource so the index factory can load it; it exposes no
    /// metadata of its own.
    /// </summary>
    private record ParsedIndexSource(CalreroParseResult Result, FfmpegMetadata? FfmpegMetadata) : IIndexFrameSource
    {
        public IEnumerable<IndexMetadata> Metadata { get; } = [];

        public IAsyncEnumerable<IndexFrameSet> LoadFrames(CancellationToken token) => Result.ParsedSegments.ToAsyncEnumerable().Select((segment, index) =>
        {
            token.ThrowIfCancellationRequested();

            // A segment's position in ParsedSegments serves as its frame set index and as the
            // stream index looked up in UpdateSegmentFramePts.
            var frames = segment.GetAllFrames(index);
            if (segment.SegmentType == CalreroParsedSegmentType.Video)
            {
                // remove A-frame or intermediate frames, otherwise IndexProcessing.ProcessFrames will have a bad time..
                frames = frames.Where(f => f.FrameType != "A");
            }

            var framesList = frames.ToList();
            this.UpdateSegmentFramePts(segment.InputTimeBase, index, framesList);

            return new IndexFrameSet(index, framesList);
        });

        private void UpdateSegmentFramePts(AVRational segmentTimeBase, int index, List<Frame> framesList)
        {
            var segmentTimeBaseRatio = new Ratio(segmentTimeBase);
            // Looks up the stream whose index equals the segment's position; SingleOrDefault throws if
            // several streams match. With no metadata, stream list or matching stream the null result
            // falls back to a 1/1 time base.
            var streamTimeBase = Ratio.Parse(this.FfmpegMetadata?.Streams?.SingleOrDefault(x => x.Index == index)?.TimeBase) ?? new Ratio(1m, 1m);

            // For example, a segment time base of 1/1000 against a stream time base of 1/90000
            // rescales every frame, while equal ratios leave pts as parsed.
            if (!Equals(streamTimeBase, segmentTimeBaseRatio))
            {
                // scale pts to output timebase
                framesList.ForEach(frame => frame.ScaleFramePts(segmentTimeBaseRatio, streamTimeBase));
            }
        }
    }
}

/*
 * Finds the frames around a target position in one video stream by seeking, parsing packets and,
 * when too little context was read, seeking again from an earlier position. GetFrames runs one
 * seek per attempt, by byte position or pts as the seek data dictates, and collects the parsed
 * frames into a list. After every frame it asks ShouldSeekAgain whether to stop, keep reading or
 * restart earlier. FindRange picks the start and end indices in that list and CopyFrames copies
 * that slice out. The file context is loaded once in the constructor and shared by every call
 * until disposal.
 */
using INPUT.Lib.Ffmpeg;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Parsing;
using INPUT.Lib.Utilities;
namespace INPUT.Lib.Indexing.Remote;

public class FrameRangeIndex : Disposable
{
    private readonly IManagedFfmpegService _FfmpegService;
    private bool _Disposed;

    /// <summary>
    /// Minimum step, in bytes, that a retried byte seek moves back; it is also subtracted again
    /// when the collected position is not below the current seek.
    /// </summary>
    private const int SeekEarlierIncrement = 1_024_000;

    private Action<string> Log { get; }
    private IFfmpegContext? FileContext { get; }

    public FrameRangeIndex(string videoFilePath, string format, int streamIndex, Action<string> log, IManagedFfmpegService ffmpegService)
    {
        Log = log ?? throw new ArgumentNullException(nameof(log));
        this._FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));
        // A null context throws here, so a constructed instance holds a loaded context.
        FileContext = _FfmpegService.LoadFile(videoFilePath, format, streamIndex) ?? throw new InvalidOperationException("Could not load the file context.");
    }

    /// <summary>
    /// The _Disposed flag makes repeated calls release the file context only once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_Disposed)
            return;

        if (disposing)
            FileContext.Dispose();

        _Disposed = true;
    }

    /// <summary>
    /// Returns the target frame plus FramesBefore earlier frames, widened back to include
    /// KeyFramesBefore key frames, and FramesAfter later frames; returns an empty result on
    /// cancellation or when no attempt yields the range.
    /// </summary>
    public async Task<IEnumerable<IndexFrame>> GetFrames(IHaveSeekData seekData, FrameRange range, CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(seekData);
        ArgumentNullException.ThrowIfNull(range);

        if (FileContext is null)
            return [];

        // Both start at MaxValue so the first Math.Min takes a frame-derived value; after that
        // they only decrease, so each retry seeks no later than the one before.
        long bytePosition = long.MaxValue;
        long pts = long.MaxValue;
        long lastPts = 0;
        long framePtsDiff = 0;

        // Set to false by any parsed packet; an attempt that yields no packets ends the loop.
        bool outOfFrames = true;

        FrameRange currentRange = range;
        SeekOperation originalSeek = seekData.GetSeekOperation();
        SeekOperation currentSeek = originalSeek;
        SeekOperation previousSeek = originalSeek;

        do
        {
            List<IndexFrame> foundFrames = [];
            bool firstFrame = true;
            int? targetFrameIndex = null;
            int framesAfterTarget = 0;
            Seek nextSeek = Seek.None;

            bool treatUnknownAsKeyFrame = FileContext.TreatUnknownFramesAsKeyFrames();

            await foreach (FrameRef packet in _FfmpegService.ParseAsync(FileContext, currentSeek, token).ConfigureAwait(false))
            {
                if (token.IsCancellationRequested)
                    return [];

                outOfFrames = false;

                if (firstFrame)
                {
                    if (packet.PacketPosition < 0)
                        System.Diagnostics.Debugger.Break();

                    firstFrame = false;
                    lastPts = packet.Pts;
                }

                IndexFrame frame = IndexFrame.FromFrameRef(packet, treatUnknownAsKeyFrame);
                foundFrames.Add(frame);

                // Zero marks the target frame; the code treats a negative result as a frame lying
                // past the seek position.
                int compareResult = originalSeek.CompareTo(frame);

                if (compareResult == 0)
                    targetFrameIndex = foundFrames.Count - 1;

                // If the target frame was not found yet, `compareResult` will be negative, even if it's the correct frame (it did not reach target yet).
                if (compareResult < 0)
                {
                    framesAfterTarget++;

                    // Only on byte seeks, only on the first frame past the position, and only with
                    // two or more frames read and no exact match, the closest frame by byte
                    // position stands in as the target.
                    if (currentSeek.SeekType == SeekType.BytePosition && framesAfterTarget == 1 && foundFrames.Count > 1 && targetFrameIndex is null)
                    {
                        // The seek was inaccurate, so the wanted frame could not be found with a byte seek.
                        // Find the nearest frame instead; If it's not the correct one, try seeking again.
                        IndexFrame nearestFrame = GetNearestFrame(foundFrames, originalSeek.GetBytePosition());
                        targetFrameIndex = foundFrames.IndexOf(nearestFrame);
                    }
                }

                bool frameIsAfterSeekPosition = compareResult < 0;
                nextSeek = ShouldSeekAgain(foundFrames, targetFrameIndex, currentRange, frameIsAfterSeekPosition, currentSeek.IsAtBeginning(FileContext), false, out IList<IndexFrame> finalFrames);

                switch (nextSeek)
                {
                    case Seek.Earlier:
                    case Seek.Continue:
                        // Example: a frame at byte 5,000,000 with a 20,000-byte packet gives
                        // 5,000,000 − 1,024,000 = 3,976,000, and a result below zero becomes 0.
                        bytePosition = Math.Min(bytePosition, frame.PacketPosition - Math.Max(frame.PacketSize, SeekEarlierIncrement));
                        bytePosition = bytePosition < 0 ? 0 : bytePosition;
                        // The pts steps back by at least one packet duration, or by the last
                        // observed pts gap if that is larger.
                        pts = Math.Min(pts, frame.Pts - Math.Max(frame.PacketDuration, framePtsDiff));

                        // When packets are shorter than the observed gap, a backward seek jumps 30
                        // gaps further; a gap of 3,000 adds 90,000.
                        if (frame.PacketDuration < framePtsDiff && nextSeek == Seek.Earlier)
                            pts -= framePtsDiff * 30;

                        // Updated after use, so the next frame backs off by the gap between this
                        // frame and the one before it.
                        framePtsDiff = Math.Abs(frame.Pts - lastPts);
                        lastPts = frame.Pts;

                        break;
                    case Seek.Stop:
                        return finalFrames;
                    default:
                        throw new InvalidOperationException();
                }

                // Earlier drops the rest of this parse; Continue keeps reading packets.
                if (nextSeek == Seek.Earlier)
                    break;
            }

            // The number of packets and/or frames is too low, so the wanted ones are not available.
            // If the target frame was found, the range is not out of bounds, so stop.
            if (nextSeek != Seek.Earlier && targetFrameIndex is not null)
            {
                // The parse ended with the target found, so FindRange runs with isAtEnd true and
                // trims the end to the frames that exist.
                if (FindRange(foundFrames, targetFrameIndex.GetValueOrDefault(), currentRange, true) is (int rangeStartIndex, int rangeEndIndex))
                    return CopyFrames(rangeStartIndex, rangeEndIndex, foundFrames);

                return foundFrames;
            }

            // From the start of the stream an earlier seek cannot add frames before the target.
            if (currentSeek.IsAtBeginning(FileContext))
            {
                if (targetFrameIndex is not null)
                {
                    // The seek operation was at the beginning, so the found frames are final.
                    // Further seeking would produce the same frames. Adjust the range so we can return the frames.
                    currentRange = currentRange with { FramesAfter = foundFrames.Count - 1 - targetFrameIndex.Value };

                    if (FindRange(foundFrames, targetFrameIndex.Value, currentRange, nextSeek != Seek.Earlier) is (int rangeStartIndex, int rangeEndIndex))
                        return CopyFrames(rangeStartIndex, rangeEndIndex, foundFrames);
                }

                break;
            }

            // Seek further. If the previous seek somehow set the position to 0 while the current one didn't, just leave.
            currentSeek = currentSeek.SeekType switch
            {
                SeekType.BytePosition => SeekOperation.ByteSeek(Math.Max(0, bytePosition < currentSeek.GetBytePosition() ? bytePosition : bytePosition - SeekEarlierIncrement), currentSeek.StreamIndex),
                SeekType.Pts => SeekOperation.PtsSeek(Math.Max(0, pts), currentSeek.StreamIndex),
                _ => throw new InvalidOperationException(),
            };

            // Moving back did not change the seek, so another attempt would parse the same frames;
            // stop instead.
            if (previousSeek.Equals(currentSeek))
                break;

            previousSeek = currentSeek;
        }
        while (!outOfFrames);

        return [];
    }

    /// <summary>
    /// Sorts by packet position, takes the last frame before and the first at or after the byte
    /// position, and returns the closer one, with ties going to the later frame; for 1,000 with
    /// frames at 900 and 1,150 it returns the one at 900.
    /// </summary>
    private static IndexFrame GetNearestFrame(List<IndexFrame> foundFrames, long bytePosition)
    {
        List<IndexFrame> frames = [.. foundFrames.OrderBy(x => x.PacketPosition)];
        IEnumerable<IndexFrame> previousFrames = frames.Where(x => x.PacketPosition < bytePosition);
        IEnumerable<IndexFrame> followingFrames = frames.Where(x => x.PacketPosition >= bytePosition);
        IndexFrame previousFrame = previousFrames.LastOrDefault();
        IndexFrame followingFrame = followingFrames.FirstOrDefault();
        long previousPositionDiff = Math.Abs(previousFrame.PacketPosition - bytePosition);
        long followingPositionDiff = Math.Abs(followingFrame.PacketPosition - bytePosition);

        if (previousPositionDiff < followingPositionDiff)
        {
            if (previousFrame != default)
                return previousFrame;
        }

        // Falls back to IndexFrame.Empty when no usable frame lies on either side.
        return followingFrame != default ? followingFrame : IndexFrame.Empty;
    }

    /// <summary>
    /// The checks run in order: with a target, too few key frames up to it means Earlier, too few
    /// frames after it means Continue, too few frames before it means Earlier, else FindRange picks
    /// Stop or Earlier. Example: FramesAfter 3, target 4 and 6 frames read gives 6 &lt; 8, so
    /// Continue.
    /// </summary>
    private Seek ShouldSeekAgain(IReadOnlyList<IndexFrame> frames, int? foundIndex, FrameRange range, bool frameIsAfterSeekPosition, bool isAtBeginning, bool isAtEnd, out IList<IndexFrame> foundFrames)
    {
        if (foundIndex is int idx)
        {
            if (!isAtBeginning && frames.Take(idx + 1).Count(x => x.IsKeyFrame) < range.KeyFramesBefore)
            {
                Log("Not enough key frames before");
                foundFrames = [];
                return Seek.Earlier;
            }

            if (frames.Count < idx + range.FramesAfter + 1 && !isAtEnd)
            {
                foundFrames = [];
                return Seek.Continue;
            }

            if (idx < range.FramesBefore && !isAtBeginning)
            {
                Log("Not enough frames before");
                foundFrames = [];
                return Seek.Earlier;
            }

            if (FindRange(frames, idx, range, isAtEnd) is (int rangeStartIndex, int rangeEndIndex))
            {
                foundFrames = CopyFrames(rangeStartIndex, rangeEndIndex, frames);
                return Seek.Stop;
            }
            else
            {
                Log("Did not find the needed frames");
                foundFrames = [];
                return Seek.Earlier;
            }
        }

        foundFrames = [];

        // Number of frames is still very low, so keep reading. The frames are not relevant yet.
        if (frames.Count < Math.Abs(range.FramesBefore) + Math.Abs(range.FramesAfter))
            return Seek.Continue;

        // The target frame was not found and the seek jumped too much forward.
        if (frameIsAfterSeekPosition && frames.Count > range.FramesAfter)
        {
            Log($"Did not find the target frame after {frames.Count}");
            return Seek.Earlier;
        }

        return Seek.Continue;
    }

    /// <summary>
    /// Both indices are inclusive.
    /// </summary>
    private static List<IndexFrame> CopyFrames(int startIndex, int endIndex, IReadOnlyList<IndexFrame> frames)
    {
        List<IndexFrame> result = [];

        for (int i = startIndex; i <= endIndex; i++)
            result.Add(frames[i]);

        return result;
    }

    /// <summary>
    /// Walks back from the target until FramesBefore frames and KeyFramesBefore key frames are
    /// covered. Example: FramesBefore 2, KeyFramesBefore 1, target 5 and the only key frame at 1
    /// stops at 1. Without enough key frames the start clamps to 0. Returns null when the end
    /// passes the list and isAtEnd is false.
    /// </summary>
    private static (int StartIndex, int EndIndex)? FindRange(IReadOnlyList<IndexFrame> frames, int foundIndex, FrameRange range, bool isAtEnd)
    {
        int startIndex;

        int foundKeyFrames = 0;

        for (startIndex = foundIndex; startIndex >= 0 && (foundIndex - startIndex < range.FramesBefore || foundKeyFrames < range.KeyFramesBefore); startIndex--)
        {
            if (frames[startIndex].IsKeyFrame)
            {
                foundKeyFrames++;

                if (foundKeyFrames == range.KeyFramesBefore && foundIndex - startIndex >= range.FramesBefore)
                    break;
            }
        }

        int endIndex;

        // Stops at foundIndex + FramesAfter or at Count; target 5, FramesAfter 3 and 7 frames
        // gives 7, which isAtEnd turns into 6.
        for (endIndex = foundIndex; endIndex < frames.Count && endIndex - foundIndex < range.FramesAfter; endIndex++)
        {
        }

        if (startIndex < 0)
            startIndex = 0;

        if (isAtEnd && endIndex >= frames.Count)
            endIndex = frames.Count - 1;

        if (startIndex >= 0 && endIndex < frames.Count)
            return (startIndex, endIndex);

        return null;
    }

    /// <summary>
    /// None is only the starting value; ShouldSeekAgain returns one of the other three.
    /// </summary>
    private enum Seek
    {
        None,
        Earlier,
        Continue,
        Stop,
    }
}

/*
 * Wraps a decoded video frame, takes over its reference and records its size, byte position,
 * picture type, keyframe flag and timestamps once, at construction. A time in seconds is derived
 * from the best-effort timestamp, the time base and the stream offset. Equality and hashing use
 * byte position and Pts. Disposing releases the wrapped frame. GetFrame copies the recorded
 * values, plus stream data from the indexer key frame, into a framing model.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Indexing;
using INPUT.Lib.Utilities;
using Frame = Norderio.Ffmpeg.Util.Frame;

namespace INPUT.Lib.Ffmpeg;

public class AvFrameWrapper : Disposable {
    public Frame Frame { get; }

    private bool _Disposed;

    public AvFrameWrapper(ref Frame frame, Models.Framing.Frame indexerKeyFrameData, Rational timeBase, double streamOffset) {
        // Both the property and the caller's ref variable receive the result of MoveRef, so the
        // caller's variable holds that same result afterwards.
        Frame = frame = frame.MoveRef();
        // Wall-clock creation time in UTC, not a media timestamp.
        Timestamp = DateTime.UtcNow;

        PixelFormat = PixelFormat.RGBA; // GL needs data in RGBA format.
        PixelWidth = frame.Width;
        PixelHeight = frame.Height;
        BytePosition = frame.Position;

        var pts = frame.Pts;
        var bestEffortPts = frame.BestEffortTimestamp;

        // Prefers Pts. It falls back to the best-effort timestamp only when Pts is long.MinValue,
        // and gives null when both are.
        long? selected = pts == long.MinValue
            ? (bestEffortPts == long.MinValue ? null : bestEffortPts)
            : pts;

        Pts = selected;

        FrameType = frame.PictureType.GetDisplayString();
        IsKeyFrame = frame.IsKeyFrame;

        // For example, if the timestamp converts to 2.0 seconds and streamOffset is 0.5, the
        // result is 1.5. When there is no timestamp, the result is null.
        AdjustedTimePosition = frame.BestEffortTimestamp != Constants.NoPtsValue
            ? frame.BestEffortTimestamp.ToTimeSpan(timeBase).TotalSeconds - streamOffset
            : null;

        IndexerKeyFrameData = indexerKeyFrameData;
    }

    protected override void Dispose(bool disposing) {
        if (_Disposed) {
            return;
        }
        // Disposes Frame. The _Disposed flag makes any later call do nothing.
        using (Frame) { }
        _Disposed = true;
    }

    public double? AdjustedTimePosition { get; }
    public bool IsKeyFrame { get; }
    public long? Pts { get; }
    public PixelFormat PixelFormat { get; }
    public int PixelWidth { get; }
    public int PixelHeight { get; }
    public long BytePosition { get; }
    public DateTime Timestamp { get; }
    public string? FrameType { get; }
    public bool IsLastFrame { get; set; }
    public Models.Framing.Frame? IndexerKeyFrameData { get; init; }
    /// <summary>
    /// Gives -1 when no indexer key frame data was supplied.
    /// </summary>
    public long KeyFrameBytePosition => IndexerKeyFrameData?.BytePosition ?? -1;

    public bool Equals(AvFrameWrapper? other) {
        if (other is null) { return false; }
        if (ReferenceEquals(this, other)) { return true; }
        return BytePosition == other.BytePosition && Pts == other.Pts;
    }

    public override int GetHashCode() {
        return HashCode.Combine(BytePosition, Pts);
    }

    /// <summary>
    /// StreamIndex falls back to 0, and OriginalBytePosition to null, when there is no indexer
    /// data.
    /// </summary>
    public Models.Framing.Frame GetFrame() {
        return new TempFrame {
            BytePosition = BytePosition,
            Pts = Pts == Constants.NoPtsValue ? null : Pts,
            FrameType = FrameType,
            StreamIndex = IndexerKeyFrameData?.StreamIndex ?? 0,
            OriginalBytePosition = IndexerKeyFrameData?.OriginalBytePosition,
            AdjustedTimePosition = AdjustedTimePosition,
        };
    }
}

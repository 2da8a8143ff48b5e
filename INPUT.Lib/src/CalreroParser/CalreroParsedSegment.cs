/*
 * Groups the parsed frames of one stream into a segment and exposes it as a named stream. The
 * stream index, start time and GPS merge method are read from the first frame. The segment type,
 * when not set explicitly, and the estimated frame rate are computed on first read and then
 * cached, so frames added after that read do not change them.
 */
using JetBrains.Annotations;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Models;

namespace INPUT.Lib.CalreroParser;

[PublicAPI]
public class CalreroParsedSegment : CalreroParsedSegmentBase, INamedStream
{
    private readonly Lazy<double?> _EstimatedFrameRate;
    private readonly Lazy<CalreroParsedSegmentType?> _CalculatedSegmentType;

    public CalreroParsedSegment()
    {
        Frames = [];
        _EstimatedFrameRate = new(this.EstimateFrameRate);
        _CalculatedSegmentType = new(CalculatedSegmentType);
    }

    public override CalreroParsedSegmentType SegmentType
    {
        // An explicit type other than None wins. Otherwise the first video or audio frame decides,
        // and a segment with neither reads as None.
        get => base.SegmentType is not CalreroParsedSegmentType.None ? base.SegmentType : _CalculatedSegmentType.Value ?? CalreroParsedSegmentType.None;
        init => base.SegmentType = value;
    }

    public int? StreamIndex => Frames.FirstOrDefault()?.StreamIndex;

    public string? ChannelName { get; set; }
    public List<CalreroParsedFrame> Frames { get; set; } = null!;
    public double? FramesPerSecond { get; set; }
    public bool HasAddedNullFrames { get; set; }

    public GpsMergeMethod GpsMergeMethod => Frames.FirstOrDefault()?.GpsMergeMethod ?? GpsMergeMethod.StreamIndexMatch;

    public DateTime? StartTime => Frames.FirstOrDefault()?.Timestamp;

    public bool HasConsecutiveTimestamps()
    {
        // Equal timestamps pass. A comparison that involves a null timestamp is false, so missing
        // timestamps never fail the check. Empty and one-frame lists return true.
        for (var i = 1; i < Frames.Count; i++)
        {
            if (Frames[i].Timestamp < Frames[i - 1].Timestamp)
                return false;
        }
        return true;
    }

    public Rational InputTimeBase { get;  set; }

    public double? EstimatedFrameRate => _EstimatedFrameRate.Value;
    public double? Rotation { get; set; }
    public int? GpsStreamId { get; set; }

    private CalreroParsedSegmentType? CalculatedSegmentType()
    {
        var seg = Frames.Select(x => x.FrameType switch
        {
            CalreroParsedFrame.FrameTypes.Reference => CalreroParsedSegmentType.Video,
            CalreroParsedFrame.FrameTypes.NonReference => CalreroParsedSegmentType.Video,
            CalreroParsedFrame.FrameTypes.Audio => CalreroParsedSegmentType.Audio,
            _ => CalreroParsedSegmentType.None
        }).FirstOrDefault(x => x is not CalreroParsedSegmentType.None);
        if (seg is not CalreroParsedSegmentType.None)
            return seg;

        return null;
    }
    string? INamedStream.Name => ChannelName;

    /// <summary>
    /// With no frames the index is -1, yet NumberOfFrames is still 1.
    /// </summary>
    Models.Stream INamedStream.Stream => new()
    {
        Index = StreamIndex ?? -1, CodecType = SegmentType switch { CalreroParsedSegmentType.Audio => "audio", CalreroParsedSegmentType.Video => "video", _ => "" },
        NumberOfFrames = Math.Max(1, Frames.Count)
    };

    public string? RecordingName { get; set; }
}

public class CalreroParsedSegmentBase
{
    public string? FileLocation { get; set; }
    public virtual CalreroParsedSegmentType SegmentType { get; init; }
}

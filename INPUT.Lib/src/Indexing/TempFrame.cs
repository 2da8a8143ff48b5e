/*
 * Frame built from decoder or index data before its position in an index is known, so HasIndex is
 * false and ToString wraps the base text to set it apart.
 */
using System;

using Norderio.Ffmpeg;

using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public class TempFrame : Frame
{
    /// <summary>
    /// Shown in place of a frame number for a temporary frame, whose index is not known.
    /// </summary>
    public const string Marker = "?";

    public TempFrame()
    {
    }

    /// <summary>
    /// Uses the supplied stream index rather than the one in data, and an Index of -1 marks the
    /// frame as unindexed.
    /// </summary>
    public TempFrame(IndexFrame data, Int32 streamIndex)
    {
        BytePosition = data.PacketPosition;
        AdjustedTimePosition = data.AdjustedTimePosition;
        Pts = data.Pts == Constants.NoPtsValue ? null : data.Pts;
        FrameType = data.FrameType;
        Index = -1;
        StreamIndex = streamIndex;
    }

    public TempFrame(IFrameData frameData)
    {
        switch (frameData)
        {
            case VideoFrameData video:
                BytePosition = video.BytePosition;
                FrameId = video.FrameNumber;
                FrameType = video.FrameType;
                Pts = video.Pts == Constants.NoPtsValue ? null : video.Pts;
                // Time is made relative to the stream start, so 10.5 minus a 0.5 start gives 10.0.
                // The double? cast makes a null start time yield null.
                AdjustedTimePosition = video.TimePosition - (double?)video.Stream.StartTime;
                break;

            // Audio data sets only Pts and time, leaving the byte position, frame id and type
            // unset here.
            case AudioFrameData audio:
                Pts = audio.Pts == Constants.NoPtsValue ? null : audio.Pts;
                AdjustedTimePosition = audio.TimePosition - (double?)audio.Stream.StartTime;
                break;

            default:
                throw new ArgumentException($"Unknown frame type.");
        }

        StreamIndex = frameData.StreamIndex;
    }

    /// <inheritdoc />
    public override Boolean HasIndex => false;

    /// <inheritdoc />
    public override String ToString() => $"**{base.ToString()} <{HasIndex}>**";
}

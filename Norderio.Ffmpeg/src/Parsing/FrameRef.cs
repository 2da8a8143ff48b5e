using System;
using System.Collections.Generic;
using System.Text;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Util;


namespace Norderio.Ffmpeg.Parsing;


/// <summary>
///     A reference to the raw container frame. Containing information used for
///     determining game play states.
/// </summary>
public readonly struct FrameRef : IEquatable<FrameRef>
{
    /// <summary>
    ///     Get the <see cref="PictureType"/> for this <see cref="FrameRef"/>.
    /// </summary>
    public PictureType FrameType { get; init; }

    /// <summary>
    ///     Gets is this <see cref="FrameRef"/> a key frame. Key frames are the
    ///     first picture in intra-video GOGs, can have higher frame rate input,
    ///     can be various reasons why key frames are important, ask AI for more info.
    ///     <br/><br/>
    ///     A keyframe typically serves as a landmark or point of synchronization—
    ///     all frames following a keyframe can be decoded independently of any
    ///     frames that came before it (like a new beginning after a scene cut,
    ///     a fast‑forward point, or the start of a new chapter).
    ///     <br/><br/>
    ///     <see href="https://www.mmcommunitylibrary.org/wiki/Understanding_Frame_Types">Understanding_Frame__Types</see> <br/>
    ///     <see href="https://en.wikipedia.org/wiki/Key_frame">Key_frame@Wikipedia</see> <br/>
    ///     <see href="https://chatgpt.com/">Ask your own AI!</see> <br/>
    /// </summary>
    public bool IsKeyFrame { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.stream_index"/>.
    /// </summary>
    public int StreamIndex { get; init; }

    /// <summary>
    ///     Refer to frame number argument passed to the FFmpeg log call.
    /// </summary>
    public int PictureNumber { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.pos"/>.
    /// </summary>
    public long PacketPosition { get; init; }

    /// <summary>
    ///     Refer to <see cref="FrameInfo.AdjustedTimePosition"/>.
    /// </summary>
    public double AdjustedTimePosition { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.pts"/>.
    /// </summary>
    public long Pts { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.size"/>.
    /// </summary>
    public long PacketSize { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.duration"/>.
    /// </summary>
    public long PacketDuration { get; init; }

    /// <summary>
    ///     Refer to <see cref="AVPacket.duration"/>.
    /// </summary>
    public TimeSpan Duration { get; init; }

    /// <summary>
    /// Display text for the frame's picture type, preferring the text of FrameType over the key
    /// frame flag.
    /// </summary>
    public string PictureType()
    {
        var displayString = FrameType.GetDisplayString();
        if (!string.IsNullOrEmpty(displayString))
        {
            return displayString;
        }

        return IsKeyFrame ? Util.PictureType.I.GetDisplayString() : displayString;
    }

    /// <summary>
    /// Returns a copy with Duration worked out from the gap to the following frame; the struct
    /// itself is never changed.
    /// </summary>
    public FrameRef WithDuration(FrameRef nextFrame, Rational timeBase)
    {
        // Duration is set only when both this frame and the next have a presentation timestamp; if
        // either equals Constants.NoPtsValue the frame is returned unchanged and keeps whatever
        // Duration it already had. The span is nextFrame.Pts - Pts in time base units, so with a
        // time base of 1/90000 a gap of 3000 ticks gives about 33.3 ms. Frames out of presentation
        // order give a negative gap, which is passed on as is.
        return Pts == Constants.NoPtsValue ? this
            : nextFrame.Pts == Constants.NoPtsValue ? this
            : this with { Duration = Extensions.FfmeExtensions.ToTimeSpan(nextFrame.Pts - Pts, timeBase) };
    }

    /// <summary>
    /// Formats in the shape of record output, listing every member in declaration order.
    /// </summary>
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("FrameRef { ");
        // PrintMembers always returns true, so a space always comes before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("FrameType = ");
        builder.Append(FrameType.ToString());
        builder.Append(", IsKeyFrame = ");
        builder.Append(IsKeyFrame.ToString());
        builder.Append(", StreamIndex = ");
        builder.Append(StreamIndex.ToString());
        builder.Append(", PictureNumber = ");
        builder.Append(PictureNumber.ToString());
        builder.Append(", PacketPosition = ");
        builder.Append(PacketPosition.ToString());
        builder.Append(", AdjustedTimePosition = ");
        // The double, long and TimeSpan values use the current culture's formatting.
        builder.Append(AdjustedTimePosition.ToString());
        builder.Append(", Pts = ");
        builder.Append(Pts.ToString());
        builder.Append(", PacketSize = ");
        builder.Append(PacketSize.ToString());
        builder.Append(", PacketDuration = ");
        builder.Append(PacketDuration.ToString());
        builder.Append(", Duration = ");
        builder.Append(Duration.ToString());
        return true;
    }

    public static bool operator !=(FrameRef left, FrameRef right)
    {
        return !(left == right);
    }

    public static bool operator ==(FrameRef left, FrameRef right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Combines every member that Equals compares, so equal values always give equal hashes.
    /// Integer overflow here wraps in an unchecked context.
    /// </summary>
    public override int GetHashCode() =>
        (((((((((EqualityComparer<PictureType>.Default.GetHashCode(FrameType) * -1521134295 +
                 EqualityComparer<bool>.Default.GetHashCode(IsKeyFrame)) * -1521134295 +
                EqualityComparer<int>.Default.GetHashCode(StreamIndex)) * -1521134295 +
               EqualityComparer<int>.Default.GetHashCode(PictureNumber)) * -1521134295 +
              EqualityComparer<long>.Default.GetHashCode(PacketPosition)) * -1521134295 +
             EqualityComparer<double>.Default.GetHashCode(AdjustedTimePosition)) * -1521134295 +
            EqualityComparer<long>.Default.GetHashCode(Pts)) * -1521134295 +
           EqualityComparer<long>.Default.GetHashCode(PacketSize)) * -1521134295 +
          EqualityComparer<long>.Default.GetHashCode(PacketDuration)) * -1521134295 +
        EqualityComparer<TimeSpan>.Default.GetHashCode(Duration));

    /// <summary>
    /// Only a boxed FrameRef can match; null or any other type gives false.
    /// </summary>
    public override bool Equals(object obj) =>
        obj is FrameRef && Equals((FrameRef)obj);

    /// <summary>
    /// Compares all ten members. AdjustedTimePosition uses the double default comparer, so NaN
    /// equals NaN here while 0.0 and -0.0 also compare equal.
    /// </summary>
    public bool Equals(FrameRef other) =>
        EqualityComparer<PictureType>.Default.Equals(FrameType, other.FrameType) &&
        EqualityComparer<bool>.Default.Equals(IsKeyFrame, other.IsKeyFrame) &&
        EqualityComparer<int>.Default.Equals(StreamIndex, other.StreamIndex) &&
        EqualityComparer<int>.Default.Equals(PictureNumber, other.PictureNumber) &&
        EqualityComparer<long>.Default.Equals(PacketPosition, other.PacketPosition) &&
        EqualityComparer<double>.Default.Equals(AdjustedTimePosition, other.AdjustedTimePosition) &&
        EqualityComparer<long>.Default.Equals(Pts, other.Pts) &&
        EqualityComparer<long>.Default.Equals(PacketSize, other.PacketSize) &&
        EqualityComparer<long>.Default.Equals(PacketDuration, other.PacketDuration) &&
        EqualityComparer<TimeSpan>.Default.Equals(Duration, other.Duration);
}

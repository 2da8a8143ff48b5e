/*
 * Describes one indexed or decoded frame by position, timestamps, picture type and stream,
 * serialized to JSON and protobuf. Frames order by Index when both have one and by byte position
 * otherwise. Equality and hashing use byte position, type, stream and PTS only.
 */
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Util;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Text;
using INPUT.Lib.Ffmpeg.Ffme;

namespace INPUT.Lib.Models.Framing;

[JsonObject(MemberSerialization.OptIn)]
[ProtoContract()]
public class Frame: IEquatable<Frame>
{
   public const string KeyFrameType = "I";

   [ProtoMember(1)]
   [JsonProperty("FrameId")]
   public long FrameId { get; set; }

   [ProtoMember(2)]
   [JsonProperty("AdjustedTimePosition")]
   public double? AdjustedTimePosition
   {
      get;
      // The no-PTS sentinel is stored as null, and PTS below does the same, so a missing time
      // reads as no value.
      set => field = value == Constants.NoPtsValue ? null : value;
   }

   [ProtoMember(3)]
   [JsonProperty("Pts")]
   public long? Pts
   {
      get;
      set => field = value == Constants.NoPtsValue ? null : value;
   }

   [ProtoMember(4)]
   [JsonProperty("BytePosition")]
   public long BytePosition { get; set; }

   [ProtoMember(5)]
   [JsonProperty("OriginalBytePosition")]
   public long? OriginalBytePosition { get; set; }

   [ProtoMember(6)]
   [JsonProperty("FrameType")]
   public string FrameType { get; set; } = null!;

   [ProtoMember(7)]
   [JsonProperty("Index")]
   public int Index { get; set; }

   [ProtoMember(8)]
   [JsonProperty("Timestamp")]
   public DateTime? Timestamp { get; set; }

   [ProtoMember(9)]
   [JsonProperty("StreamIndex")]
   public int StreamIndex { get; set; }

   /// <summary>
   /// Not serialized. Set only by ParseTimestamp, and null until it finds a timestamp.
   /// </summary>
   [NotMapped]
   public FrameTimestamp ParsedTimestamp { get; private set; }

   [ProtoMember(10)]
   [JsonProperty("Duration")]  
   public TimeSpan? Duration { get; set; }

   [ProtoMember(11)]
   [JsonProperty("IsKeyFrameOverride")]  
   public bool? IsKeyFrameOverride { get; set; }

   /// <summary>
   /// An explicit override wins. Otherwise only type "I" or "i" counts, so an empty type is not a
   /// key frame.
   /// </summary>
   public bool IsKeyFrame =>
      this.IsKeyFrameOverride ??
      (this.FrameType == KeyFrameType || this.FrameType == KeyFrameType.ToLowerInvariant());

   [JsonConstructor]
   public Frame()
   {
   }

   /// <summary>
   /// Copies only the seven constructor values. FrameId, Timestamp, Duration and IsKeyFrameOverride
   /// keep their defaults.
   /// </summary>
   public Frame(Frame other)
      : this(other.Index, other.BytePosition, other.OriginalBytePosition, other.AdjustedTimePosition, other.Pts,
         other.FrameType, other.StreamIndex)
   {
   }

    public Frame(int index, long bytePosition, long? originalBytePosition, double? adjustedTimePosition, long? pts, string frameType, int streamIndex)
    {
        this.Index = index;
        this.BytePosition = bytePosition;
        this.OriginalBytePosition = originalBytePosition;
        this.AdjustedTimePosition = adjustedTimePosition;
        this.Pts = pts;
        // A null type becomes empty, so UpdateFrameTypeIfNotSet can still fill it later.
        this.FrameType = frameType ?? string.Empty;
        this.StreamIndex = streamIndex;
    }

   /// <summary>
   /// A frame as decoded from a stream: its index in the file is not known, so it is -1.
   /// </summary>
   public Frame(Norderio.Ffmpeg.Util.Frame frame, Norderio.Ffmpeg.Format.MediaStream stream)
      : this(-1, frame.Position, frame.Position, frame.BestEffortTimestamp.ToTimeSpan(stream.TimeBase).TotalSeconds,
         frame.Pts, frame.PictureType.GetDisplayString(), stream.Index)
   {
   }

   public override string ToString()
   {
      StringBuilder sb = new();
      // A negative index marks a frame without a file index: Index -1 prints as "TempFrame: (1)".
      sb.Append(CultureInfo.InvariantCulture, $"{(this.Index < 0 ? "Temp" : "")}Frame: ({Math.Abs(this.Index)})");
      // A missing time reads as 0 and prints as 00:00:00.000; only a negative time is omitted.
      double timePosition = this.AdjustedTimePosition.GetValueOrDefault();
      if (timePosition >= 0)
      {
         sb.Append(CultureInfo.InvariantCulture, $" {TimeSpan.FromSeconds(timePosition):hh\\:mm\\:ss\\.fff}");
      }

      sb.Append(CultureInfo.InvariantCulture, $" PTS: {this.Pts}, BP: {this.BytePosition}, Frame: {this.FrameType}, Stream: {this.StreamIndex}");

      return sb.ToString();
   }

   /// <summary>
   /// Builds a new instance on every read.
   /// </summary>
   public static Frame Empty => new(-1, -1, null, null, null, null, -1);

   /// <summary>
   /// Compare orders by Index only when both frames return true here.
   /// </summary>
   public virtual bool HasIndex => true;

   public void UpdateFrameTypeIfNotSet(string frameType)
   {
      if (string.IsNullOrEmpty(this.FrameType))
      {
         this.FrameType = frameType;
      }
   }

   public static bool operator <=(Frame left, Frame right) => !(left > right);

   public static bool operator >=(Frame left, Frame right) => !(left < right);

   public static bool operator <(Frame left, Frame right) => Compare(left, right) < 0;

   public static bool operator >(Frame left, Frame right) => Compare(left, right) > 0;

   /// <summary>
   /// With a null other, the first test is false and short-circuits. Index, FrameId and times are
   /// not compared.
   /// </summary>
   public bool Equals(Frame other) =>
      this.BytePosition == other?.BytePosition
      && string.Equals(this.FrameType, other.FrameType, StringComparison.Ordinal)
      && this.StreamIndex == other.StreamIndex
      && this.Pts == other.Pts;

   public override bool Equals(object obj)
   {
      if (obj == null)
      {
         return false;
      }

      if (ReferenceEquals(this, obj))
      {
         return true;
      }

      // An exact type match is required, so a subclass never equals a base Frame.
      if (obj.GetType() != this.GetType())
      {
         return false;
      }

      return this.Equals((Frame)obj);
   }

   public override int GetHashCode()
   {
      unchecked
      {
         // Hashes the four fields Equals compares, so equal frames hash alike.
         int hashCode = this.BytePosition.GetHashCode();
         hashCode = (hashCode * 397) ^ (this.FrameType?.GetHashCode(StringComparison.Ordinal) ?? 0);
         hashCode = (hashCode * 397) ^ this.StreamIndex;
         hashCode = (hashCode * 397) ^ (this.Pts?.GetHashCode() ?? 0);
         return hashCode;
      }
   }

   /// <summary>
   /// Returns the frame's own timestamp when set. A fallback is recorded as inexact but null is
   /// returned. With neither, ParsedTimestamp is unchanged.
   /// </summary>
   public DateTime? ParseTimestamp(DateTime? previousTimestamp)
   {
      if (this.Timestamp.HasValue)
      {
         this.ParsedTimestamp = new FrameTimestamp(this.Timestamp, true);
         return this.Timestamp;
      }

      if (previousTimestamp.HasValue)
      {
         this.ParsedTimestamp = new FrameTimestamp(previousTimestamp, false);
      }

      return null;
   }

   /// <summary>
   /// Only the sign matters: byte positions 100 and 250 give -150, so the first frame sorts
   /// earlier.
   /// </summary>
   public static long Compare(Frame frame1, Frame frame2)
   {
      ArgumentNullException.ThrowIfNull(frame1, nameof(frame1));
      ArgumentNullException.ThrowIfNull(frame2, nameof(frame2));

      if (!frame1.HasIndex || !frame2.HasIndex)
      {
         return frame1.BytePosition - frame2.BytePosition;
      }

      return frame1.Index - frame2.Index;
   }

   /// <summary>
   /// Converts through a TimeSpan: PTS 90000 at 1/90000 is one second, stored as 1000 at 1/1000. A
   /// null PTS is skipped.
   /// </summary>
   public void ScaleFramePts(Ratio scaleFromTimebase, Ratio scaleToTimebase)
   {
      if (this.Pts is { } pts && pts != Constants.NoPtsValue)
      {
         TimeSpan timestamp = pts.ToTimeSpan(new Rational((int)scaleFromTimebase.Numerator, (int)scaleFromTimebase.Denominator));
         this.Pts = timestamp.ToLong(new Rational((int)scaleToTimebase.Numerator, (int)scaleToTimebase.Denominator));
      }
   }
}

/// <summary>
/// Pairs a timestamp with whether it was the frame's own (exact) or a fallback.
/// </summary>
public class FrameTimestamp
{
   public FrameTimestamp(DateTime? timestamp, bool isExact)
   {
      this.Timestamp = timestamp;
      this.IsExact = isExact;
   }

   public DateTime? Timestamp { get; }

   public bool IsExact { get; }
}

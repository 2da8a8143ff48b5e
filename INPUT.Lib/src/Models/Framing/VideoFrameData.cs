/*
 * Holds one video frame's time, number, PTS, byte position, picture type and required stream,
 * tagged with a seek identifier.
 */
using System;

namespace INPUT.Lib.Models.Framing;
public class VideoFrameData(double timePosition, int frameNumber, long pts, long bytePos, string frameType, Stream stream, Guid seekId) : IFrameData
{
   public double TimePosition { get; } = timePosition;
   public int FrameNumber { get; } = frameNumber;
   public long Pts { get; } = pts;
   public long BytePosition { get; } = bytePos;
   public string FrameType { get; } = frameType;

   public int StreamIndex => this.Stream.Index;

   public Stream Stream { get; } = stream ?? throw new ArgumentNullException(nameof(stream));
   /// <summary>
   /// Unlike the audio frame's, this identifier comes from the caller and can be reassigned later.
   /// </summary>
   public Guid SeekId { get; set; } = seekId;

   public override string ToString() => $"{nameof(VideoFrameData)} ({this.FrameNumber}) {this.FrameType}-Frame BP: {this.BytePosition} Time: {TimePosition}";
}

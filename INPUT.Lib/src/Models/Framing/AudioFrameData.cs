/*
 * Holds one audio frame's time position, PTS and owning stream. The stream is required and
 * supplies StreamIndex.
 */
using System;

namespace INPUT.Lib.Models.Framing;

public class AudioFrameData(double timePosition, long pts, Stream stream): IFrameData
{
   public double TimePosition { get; } = timePosition;
   public long Pts { get; } = pts;
   /// <summary>
   /// Each instance gets a new identifier when it is constructed.
   /// </summary>
   public Guid SeekId { get; } = Guid.NewGuid();

   public int StreamIndex => this.Stream.Index;

   internal Stream Stream { get; } = stream ?? throw new ArgumentNullException(nameof(stream));

   public override string ToString() => $"{nameof(AudioFrameData)} Time: {this.TimePosition}";
}

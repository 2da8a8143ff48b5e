/*
 * Demuxes an mp4 stream and groups its audio and video packets into one segment per stream index,
 * giving each frame its byte position, pts and, when a start time is known, a wall-clock time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
namespace INPUT.Lib.CalreroParser.Norderio;

internal static class Mp4FileExtensions
{
	/// <summary>
	/// Demuxes the audio and video packets of the stream into one segment per stream.
	/// </summary>
	public static IReadOnlyList<CalreroParsedSegment> ToCalreroSegments(this Stream stream, DateTime? startTime, CancellationToken cancellationToken)
	{
		// Rewinds first, because the gps reader has already read through this same stream before
		// this runs.
		stream.Position = 0;
		var segments = new Dictionary<int, CalreroParsedSegment>();
		using var context = new FormatContext(stream, false, default(DemuxerGlobalOptions));

		// Other stream types are discarded, so the packet loop sees only audio and video.
		context.Streams.ForEach(x =>
			x.Discard = x.CodecType is MediaType.Video or MediaType.Audio ? Discard.None : Discard.All);

		foreach (var packet in context.Packets(cancellationToken))
		{
			var mediaStream = context.Streams[packet.StreamIndex];
			// The first packet of a stream creates its segment and records that stream's time base
			// for later pts conversion.
			if (!segments.TryGetValue(packet.StreamIndex, out var segment))
			{
				segments[packet.StreamIndex] = segment = new CalreroParsedSegment
				{
					InputTimeBase = mediaStream.TimeBase,
					SegmentType = mediaStream.CodecParameters.CodecType switch
					{
						MediaType.Video => CalreroParsedSegmentType.Video,
						MediaType.Audio => CalreroParsedSegmentType.Audio,
						_ => CalreroParsedSegmentType.None
					}
				};
			}

			// A null start time leaves Timestamp null, since adding to a null DateTime? yields
			// null.
			segment.Frames.Add(new CalreroParsedFrame
			{
				StreamIndex = packet.StreamIndex,
				BytePosition = packet.Position,
				OriginalOffset = packet.Position,
				Pts = packet.Pts,
				Timestamp = startTime + packet.Pts.ToTimeSpan(mediaStream.TimeBase)
			});
		}

		return [.. segments.Values.OrderBy(x => x.StreamIndex)];
	}
}

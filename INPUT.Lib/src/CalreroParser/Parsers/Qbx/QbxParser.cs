/*
 * Splits a QBX file into audio and video segments. ParseBoxes walks the file box by box, checking
 * each size and "qbox" tag and reading a 16-byte header. Carve groups the boxes by stream type and
 * channel, then hands each audio or video group, in parallel, to a carver that writes its data to
 * a temporary file.
 */
using System;
using System.Buffers.Binary;
using System.Threading.Tasks;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using System.Collections.Generic;
using System.Collections.Concurrent;
using CommunityToolkit.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

/// <inheritdoc/>
public class QbxParser : IQbxParser
{
	/// <inheritdoc/>
	public async Task<IReadOnlyList<CalreroParsedSegment>> Carve(FileInfo file, FormatCarvingOptions options)
	{
		var segments = new ConcurrentBag<CalreroParsedSegment>();
		// ToList reads every box before any group starts, so the file handle held by ParseBoxes is
		// closed before the carvers open their own.
		await Parallel.ForEachAsync(
			ParseBoxes(file).GroupBy(x => (x.StreamType, x.Channel)).ToList().ToAsyncEnumerable(),
			options.Cancellation,
			async (group, innerCancellationToken) =>
			{
				QbxStreamBase? streamClassifier = group.Key.StreamType switch
				{
					CalreroParsedSegmentType.Audio => new QbxAudioStream(),
					CalreroParsedSegmentType.Video => new QbxH264Stream(),
					_ => null,
				};

				if (streamClassifier is null)
				{
					return;
				}

				var segment = await streamClassifier.Carve(
					file,
					group,
					options,
					innerCancellationToken).ConfigureAwait(false);
				// Groups with no frames are dropped, and segments come back in no fixed order,
				// since groups finish in parallel into a ConcurrentBag.
				if (segment?.Frames is { Count: > 0 })
				{
					segment.Frames.ForEach(x => x.StreamIndex = group.Key.Channel);
					segments.Add(segment);
				}
			}).ConfigureAwait(false);

		return [.. segments];
	}

	/// <summary>
	/// Parses the <paramref name="file"/> for QBX boxes.
	/// </summary>
	/// <param name="file">The file to parse.</param>
	/// <returns>An enumerator of all <see cref="QBox"/>es.</returns>
	private static IEnumerable<QBox> ParseBoxes(FileInfo file)
	{
		using var stream = file.OpenRead();
		using var reader = new BigEndianReader(stream, Encoding.ASCII, true);

		var header = BinaryPrimitives.ReadInt32BigEndian(QbxFormat.Indicator.Span);
		Memory<byte> buffer = new byte[16];
		while (stream.Position < stream.Length)
		{
			var boxOffset = stream.Position;
			var boxSize = reader.ReadInt32();

			Guard.IsEqualTo(reader.ReadInt32(), header, "QBX format box does not start with qbox");
			// A size of zero would leave the stream in place when the loop repositions it, and a
			// size past the file end would overrun it, so both throw.
			Guard.IsGreaterThan(boxSize, 0, "QBX boxSize must be greater than 0.");
			Guard.IsLessThanOrEqualTo(boxSize, stream.Length - boxOffset, "QBX boxSize exceeds remaining file length.");

			reader.Read(buffer.Span);

			// Header bytes as read here: 4-5 choose the stream type (1 audio, 2 video, else None),
			// 6-7 the channel, 10-11 the payload type and 12-15 the timestamp.
			var channel = BinaryPrimitives.ReadInt16BigEndian(buffer.Span[4..]);
			var payloadType = (QBoxPayloadType)BinaryPrimitives.ReadUInt16BigEndian(buffer.Span[10..]);
			var pts = BinaryPrimitives.ReadUInt32BigEndian(buffer.Span[12..]);

			yield return new QBox(boxOffset, boxSize)
			{
				StreamType = channel switch
				{
					1 => CalreroParsedSegmentType.Audio,
					2 => CalreroParsedSegmentType.Video,
					_ => CalreroParsedSegmentType.None
				},
				Channel = BinaryPrimitives.ReadUInt16BigEndian(buffer.Span[6..]),
				PayloadType = payloadType,
				Pts = pts
			};

			stream.Position = boxOffset + boxSize;
		}
	}
}

/*
 * Splits Avigilon JPEG 2000 chunks into one frame per tile and reads each tile back as a
 * standalone codestream, while chunks that start with a JPEG start-of-image marker go through the
 * base channel with an end marker appended.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.Jpeg2000;
using System.Linq;
using System.Text;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

internal record AveJpeg2000 : AveVideoChannel
{
	private static ReadOnlyMemory<byte> StartOfJpegImage { get; } = new([0xFF, 0xD8]);
	private static ReadOnlyMemory<byte> EndOfCodeStream { get; } = new([0xFF, 0xD9]);

	public override IEnumerable<AveFrame> Carve(Chunk chunk, Stream stream)
	{
		if (CustomParserHelpers.MatchesPattern(stream, StartOfJpegImage, chunk.Offset))
		{
			return base.Carve(chunk, stream);
		}

		using var slice = new SliceStream(stream, chunk.Offset, chunk.Length);
		using var reader = new BigEndianReader(stream, Encoding.ASCII, true);
		// Each distinct tile index gives a frame spanning the whole chunk, with the tile in the
		// high bits of StreamIndex: tile 3 on channel Id 2 gives (3 << 16) | 2 = 196610. ToList
		// runs the query while the slice and reader are still open.
		return J2KParser.Parse(slice)
			.Where(marker => marker.Type == J2KMarkerType.StartOfTile)
			.Select(marker =>
			{
				slice.Position = marker.Offset;
				return J2KStartOfTile.Parse(reader);
			})
			.Select(x => x.TileIndex)
			.Distinct()
			.Select(tile => new AveFrame(chunk.Offset, chunk.Length) { StreamIndex = (tile << 16) | this.Id })
			.ToList();
	}

	public override IEnumerable<ReadOnlyMemory<byte>> Read(AveFrame frame, Stream stream)
	{
		if (CustomParserHelpers.MatchesPattern(stream, StartOfJpegImage, frame.Offset))
		{
			foreach (var item in base.Read(frame, stream))
			{
				yield return item;
			}

			yield return EndOfCodeStream;
			yield break;
		}

		using var slice = new SliceStream(stream, frame.Offset, frame.Length);
		foreach (var item in ReadImpl(frame, slice))
		{
			yield return item;
		}
	}

	private static IEnumerable<ReadOnlyMemory<byte>> ReadImpl(AveFrame frame, Stream stream)
	{
		using var reader = new BigEndianReader(stream, Encoding.ASCII, true);
		// One 4096-byte buffer is reused, so each yielded memory is only valid until the next item
		// is requested, and every non-tile marker segment must fit in it.
		using var buffer = CommunityToolkit.HighPerformance.Buffers.MemoryOwner<byte>.Allocate(4096);

		using var markers = J2KParser.Parse(stream).GetEnumerator();
		while (markers.MoveNext())
		{
			var marker = markers.Current;

			stream.Position = marker.Offset;

			if (marker.Type != J2KMarkerType.StartOfTile)
			{
				var segmentLength = stream.Read(buffer.Span[..(int)marker.Length]);
				yield return buffer.Memory[..segmentLength];
				continue;
			}

			var tile = J2KStartOfTile.Parse(reader);
			// Only the tile stored in the high bits of StreamIndex is copied.
			if (tile.TileIndex != (frame.StreamIndex >> 16))
				continue;

			stream.Position = tile.Marker.Offset;
			var isFirstRead = true;
			int bytesRead;

			for (var remaining = tile.Length; remaining > 0; remaining -= bytesRead)
			{
				bytesRead = stream.Read(buffer.Span[..(int)Math.Min(remaining, buffer.Length)]);

				if (isFirstRead)
				{
					isFirstRead = false;

					//reset tile index to zero
					System.Buffers.Binary.BinaryPrimitives.WriteUInt16BigEndian(buffer.Memory.Span[4..], 0);
				}

				yield return buffer.Memory[..bytesRead];
			}
		}

		markers.Dispose();

		yield return EndOfCodeStream;
	}
}

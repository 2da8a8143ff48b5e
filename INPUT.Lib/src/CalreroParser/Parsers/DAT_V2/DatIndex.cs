/*
 * Reads a timestamp table stored as 32-byte records from a fixed offset, mapping file offsets to
 * dates, and copies those dates onto reference frames whose header offset matches.
 */
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.DAT_V2;

internal static class DatIndex
{
	/// <summary>
	/// Only reference frames are considered, matched on OriginalOffset, which is the header's
	/// stream-id byte position; unmatched frames keep their current Timestamp.
	/// </summary>
	public static void AssignTimestamps(List<CalreroParsedFrame> frames, Dictionary<long, DateTime> iFrameTimestampData)
	{
		foreach (var frame in frames)
		{
			if (frame.FrameType != CalreroParsedFrame.FrameTypes.Reference) continue;

			if (frame.OriginalOffset is { } originalOffset &&
				iFrameTimestampData.TryGetValue(originalOffset, out var timestamp))
			{
				frame.Timestamp = timestamp;
			}
		}
	}
	public static Dictionary<long, DateTime> ParseIndex(Stream stream)
	{
		Dictionary<long, DateTime> result = [];

		stream.Position = 0x03FF0024;

		Span<byte> span = stackalloc byte[32];
		while (stream.Position < stream.Length)
		{
			// A trailing partial record is ignored.
			if (stream.Length - stream.Position < span.Length)
				break;

			stream.ReadExactly(span);

			// A zero first word ends the table, while a record whose date does not parse is
			// skipped and scanning continues.
			if (BinaryPrimitives.ReadUInt32LittleEndian(span) == 0)
				break;

			if (Dates.EpochLe(span[..4]) is not { } date)
				continue;

			// A later record with the same offset overwrites an earlier one; bytes 8 to 31 of each
			// record are not read.
			long pos = BinaryPrimitives.ReadUInt32LittleEndian(span[4..8]);
			
			result[pos] = date;
		}

		return result;
	}
}

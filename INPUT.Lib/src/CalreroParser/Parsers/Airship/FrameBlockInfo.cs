/*
 * Decodes one 638-byte block record from an Airship index: a little-endian frame count at byte 4,
 * OLE Automation start and end dates at bytes 18 and 26, and a little-endian 32-bit offset at byte
 * 34.
 */
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public readonly record struct FrameBlockInfo
{
	public const int DataSize = 638;

	public ushort FrameCount { get; init; }
	public DateTime StartTime { get; init; }
	public DateTime EndTime { get; init; }

	public uint Offset { get; init; }

	public static FrameBlockInfo Parse(ReadOnlySpan<byte> bytes)
	{
		return new FrameBlockInfo
		       {
			       FrameCount = BinaryPrimitives.ReadUInt16LittleEndian(bytes[4..]),
			       StartTime = Dates.OleAutomation(bytes[18..]),
			       EndTime = Dates.OleAutomation(bytes[26..]),
			       Offset = BinaryPrimitives.ReadUInt32LittleEndian(bytes[34..])
		       };
	}
}

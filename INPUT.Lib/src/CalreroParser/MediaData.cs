using CommunityToolkit.HighPerformance.Buffers;
using System.Buffers.Binary;
using System.IO;

namespace INPUT.Lib.CalreroParser;


public class AudioData(string extension) 
{
	public string Extension { get; } = extension;
}

public static class ExeContainerData {
	/// <summary>
	/// Needs a span exactly two bytes long; a longer prefix never matches even if it begins with
	/// the marker.
	/// </summary>
	public static bool IsExeFile(Span<byte> startingBytes) => startingBytes.SequenceEqual(ExeHeaderBytes.Span);

	public static ReadOnlyMemory<byte> ExeHeaderBytes { get; } = "MZ"u8.ToArray();

	public static long GetExeHeaderLength(this Stream stream) {
		byte[] data = new byte[4];

		// Offset 0x3c holds the 32-bit position of the PE header.
		stream.Seek(0x3c, SeekOrigin.Begin);
		stream.ReadExactly(data, 0, 4);

		int peaddr = BinaryPrimitives.ReadInt32LittleEndian(data);

		stream.Seek(peaddr, SeekOrigin.Begin);

		//Skip to number of sections
		stream.Seek(0x06, SeekOrigin.Current);
		stream.ReadExactly(data, 0, 2);

		short numsections = BinaryPrimitives.ReadInt16LittleEndian(data.AsSpan(0, 2));

		// Skips the timestamp, symbol pointer and symbol count to reach the optional header size.
		stream.Seek(12, SeekOrigin.Current);

		stream.ReadExactly(data, 0, 2);

		short optheadersize = BinaryPrimitives.ReadInt16LittleEndian(data.AsSpan(0, 2));

		//Skip characteristics and the optional header
		stream.Seek(0x02 + optheadersize, SeekOrigin.Current);

		if (numsections < 1) {
			//No section headers?! This means the size of the exe header is totally unknowable :'(
			return stream.Position;
		}

		// Each section header is 40 bytes; this jumps to the last one.
		stream.Seek(40 * (numsections - 1), SeekOrigin.Current);

		//Skip section header name, virtual size, and virtual address
		stream.Seek(0x10, SeekOrigin.Current);

		stream.ReadExactly(data, 0, 4);
		int dataSize = BinaryPrimitives.ReadInt32LittleEndian(data);

		stream.ReadExactly(data, 0, 4);
		int dataAddress = BinaryPrimitives.ReadInt32LittleEndian(data);

		// Raw size plus raw offset of the last section gives the end of the mapped image, where
		// appended data starts.
		return dataSize + dataAddress;
	}

	/// <returns>Location just past the exe pattern, or -1 if not found</returns>
	public static long FindStartLocation(Stream stream, ReadOnlySpan<byte> exePattern, long startLocation = 0) {
		using SpanOwner<byte> fbytes = SpanOwner<byte>.Allocate(1024);
		stream.Seek(startLocation, SeekOrigin.Begin);

		while (stream.Position < (stream.Length - exePattern.Length)) {
			startLocation = stream.Position;
			int bytesRead = stream.Read(fbytes.Span);

			int index = fbytes.Span[..bytesRead].IndexOf(exePattern);

			if (index < 0) {
				// Steps back by the pattern length so a match split across two reads is still
				// found.
				stream.Seek(-1 * exePattern.Length, SeekOrigin.Current);
			} else {
				return index + startLocation + exePattern.Length;
			}
		}

		return -1;
	}
}

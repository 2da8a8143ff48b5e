/*
 * Reads an .omi file as 16-byte big-endian rows and maps each row's 32-bit clock value to a UTC
 * time. Leading all-zero rows are skipped, and reading stops at the first all-zero row after them.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.OMC
{
	internal class OmcIndex
	{
		private static ReadOnlyMemory<byte> NullRow { get; } = new byte[16];

		public static Dictionary<long, DateTime>? Parse(FileInfo indexFile, List<CalreroParsedFrame> frames)
		{
			using var stream = indexFile.OpenRead();
			Span<byte> row = stackalloc byte[16];
			var index = new Dictionary<long, DateTime>();
			var position = FindIndexStart(stream);
			if (position == -1)
			{
				return null;
			}

			stream.Position = position;
			while (stream.Position + 16 < stream.Length)
			{
				stream.ReadExactly(row);
				if (row.SequenceEqual(NullRow.Span))
				{
					break;
				}

				var type = BinaryPrimitives.ReadInt64BigEndian(row[0..]);
				var hwClock = BinaryPrimitives.ReadInt32BigEndian(row[12..]);

				var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				// The 64-bit value counts microseconds since the Unix epoch, so 1_500_000 gives
				// 00:00:01.5 on 1 Jan 1970.
				var next = epoch.AddMilliseconds(type / 1_000.0);
				// If a clock value repeats, the later row wins.
				index[hwClock] = next;

				// Skips the next row as well, so only every other row is read.
				stream.Position += 16;
			}

			return index;
		}

		private static long FindIndexStart(Stream stream)
		{
			Span<byte> row = stackalloc byte[16];
			while (stream.Position < stream.Length)
			{
				stream.ReadExactly(row);
				if (!row.SequenceEqual(NullRow.Span))
				{
					return stream.Position - 16;
				}
			}

			return -1;
		}
	}
}

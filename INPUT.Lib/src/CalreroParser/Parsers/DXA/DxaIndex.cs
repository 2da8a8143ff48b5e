/*
 * Reads the keyframe timestamp table stored after the last video frame. Parse finds it from the
 * last frame's end through IndexStartOffset. ParseIndex then reads fixed-size records up to a set
 * distance before the end of the file. The list is returned only when its length equals the number
 * of reference frames, so callers can pair timestamps with keyframes by position.
 */
using System.Buffers.Binary;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Parsers.DXA
{
	internal class DxaIndex
	{
		private static FuzzyByteArray IndexStart { get; } = new byte[]
		{
			0x01, 0x00, 0x00, 0x00, 0x04, 0x00, 0x00, 0x00
		};

		private static readonly DateTime _BoschEpoch = new(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static DateTime DecodeBoschTimestamp(long ticks)
		{
			// Ticks are 100-nanosecond units past the fixed UTC epoch, so 10,000,000 ticks is one
			// second after it.
			return _BoschEpoch.AddTicks(ticks);
		}

		public static List<DateTime>? Parse(List<CalreroParsedFrame> allFrames, Stream stream, CancellationToken cancellationToken)
		{
			try
			{
				// An empty frame list makes Last throw, and the catch below rethrows it wrapped.
				if (allFrames.Last().EndOfVideo is not { } lastFrameEndOffset)
				{
					return null;
				}

				List<DateTime> indexTimestamps = ParseIndex(lastFrameEndOffset, stream, cancellationToken);
				List<CalreroParsedFrame> iframes = allFrames.Where(f => f.FrameType == CalreroParsedFrame.FrameTypes.Reference).ToList();

				if (iframes.Any() && indexTimestamps.Any() && iframes.Count == indexTimestamps.Count)
				{
					return indexTimestamps;
				}

				return null;
			}
			catch (Exception error)
			{
				throw new InvalidOperationException("Failed to parse index.", error);
			}
		}

		private static List<DateTime> ParseIndex(long lastFrameEndOffset, Stream stream, CancellationToken cancellationToken)
		{
			try
			{
				List<DateTime> iframeTimestamps = [];

				Span<byte> frameBytes = new byte[56];
				long indexStartOffset = IndexStartOffset(lastFrameEndOffset, stream);

				stream.Position = indexStartOffset;

				long indexEndOffset = stream.Length - 110;

				while (indexEndOffset - stream.Position >= frameBytes.Length)
				{
					cancellationToken.ThrowIfCancellationRequested();

					ReadOnlySpan<byte> buffer = frameBytes[..stream.Read(frameBytes)];

					// Each 56-byte record holds a little-endian Int64 at byte 18; zero or negative
					// ticks add nothing.
					long ticks = BinaryPrimitives.ReadInt64LittleEndian(buffer[18..]);

					if (ticks > 0)
					{
						iframeTimestamps.Add(DecodeBoschTimestamp(ticks));
					}
				}

				return iframeTimestamps;

			}
			catch (Exception error)
			{
				throw new InvalidOperationException("Failed to parse timestamps.", error);
			}
		}

		/// <summary>
		/// Finds the start of the timestamp index that follows the last frame.
		/// </summary>
		private static long IndexStartOffset(long lastFrameEndOffset, Stream stream)
		{
			stream.Position = lastFrameEndOffset;
			Span<byte> backBuffer = new byte[8];

			if (DistanceBetween.IsFuzzyMatch(backBuffer[..stream.Read(backBuffer)], IndexStart.HexBytes))
			{
				return lastFrameEndOffset + 102;
			}
			else
			{
				long offset = DistanceBetween.Find(stream, lastFrameEndOffset, 100000, IndexStart);
				// The search distance is relative to the last frame's end, so frames ending at
				// 5000 with the marker 20 bytes on give 5122.
				return lastFrameEndOffset + 102 + offset;
			}
		}
	}
}

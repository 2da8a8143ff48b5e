/*
 * Recovers a single video stream from export files recognized by two tags at fixed offsets.
 * BuildSegment reads the trailing keyframe timestamp index, whose offset is stored in the first
 * four bytes. It takes the header bytes held in two records just before that index and finds the
 * first reference frame after the closing tag. It then walks the length-prefixed records in file
 * order, copying payloads and later frames into one temporary file, with the header bytes written
 * before every reference frame. Timestamps are attached only when the keyframe count matches the
 * index.
 */
using System.Buffers.Binary;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.EVF
{
	public class EvfFileParser : IFileFormat
	{
		public string Name => "EVF";

		private static ReadOnlyMemory<byte> ExportVideoFileOpeningXmlTag { get; } = new byte[]
		{
			0x3C, 0x45, 0x78, 0x70, 0x6F, 0x72, 0x74, 0x56, 0x69, 0x64, 0x65, 0x6F,
			0x46, 0x69, 0x6C, 0x65, 0x3E
		};

		private static FuzzyByteArray ExportVideoFileClosingXmlTag { get; } = new byte[]
		{
			0x3C, 0x2F, 0x45, 0x78, 0x70, 0x6F, 0x72, 0x74, 0x56, 0x69, 0x64, 0x65, 0x6F,
			0x46, 0x69, 0x6C, 0x65, 0x3E
		};

		private static ReadOnlyMemory<byte> Version1XmlTag { get; } = new byte[]
		{
			0x3C, 0x56, 0x65, 0x72, 0x73, 0x69, 0x6F, 0x6E, 0x3E, 0x31, 0x2E, 0x30
		};

		private static FuzzyByteArray StartCode { get; } = new byte[] { 0x00, 0x00, 0x01 };

		private static FuzzyByteArray ReferenceStartCode { get; } = "00 00 01 x5";

		private static FuzzyByteArray SliceEnd { get; } = new byte[] { 0x02, 0x00, 0x00, 0x00 };

		private static FuzzyByteArray LastSlice { get; } = new byte[] { 0x0A, 0x00, 0x00, 0x00 };

		public bool Supports(Stream stream)
		{
			// The opening tag must sit at offset 8 and the version tag at 0x1C.
			return stream != null
				&& stream.MatchesPattern(ExportVideoFileOpeningXmlTag, 0x08)
				&& stream.MatchesPattern(Version1XmlTag, 0x1C);
		}

		private static (List<DateTime> iframeTimestamps, long indexOffset) iFrameTimestampIndex(Stream stream)
		{
			try
			{
				stream.Position = 0;
				Span<byte> offset = [0x00, 0x00, 0x00, 0x00];
				stream.ReadExactly(offset);

				// The first four bytes give the index position, and timestamp entries start 8
				// bytes past it.
				long indexOffset = BinaryPrimitives.ReadInt32LittleEndian(offset);

				stream.Position = indexOffset + 8;

				Span<byte> timestampBuffer = stackalloc byte[8];
				List<DateTime> iframeTimestamps = [];
				while (stream.Position < stream.Length)
				{
					// Entries are 8 bytes each, and only non-null decoded values are kept.
					DateTime? ts = Dates.EpochLe(timestampBuffer[..stream.Read(timestampBuffer)]);
					if (ts.HasValue)
					{
						iframeTimestamps.Add(ts.Value);
					}
				}

				return (iframeTimestamps, indexOffset);
			}
			catch (Exception error)
			{
				throw new InvalidOperationException("Failed to build iFrame timestamp index.", error);
			}
		}

		/// <summary>
		/// Assigns the timestamps from the index at the end of the file to the reference frames, in order.
		/// </summary>
		private static void AssignTimestamps(List<CalreroParsedFrame> frames, List<DateTime> iFrameTimestamps)
		{
			// The only caller first checks that the reference frame count equals the list length,
			// which keeps this counter in range.
			int iframeIndex = 0;
			foreach (CalreroParsedFrame frame in frames)
			{
				if (frame.FrameType == CalreroParsedFrame.FrameTypes.Reference)
				{
					frame.Timestamp = iFrameTimestamps[iframeIndex++];
				}
			}
		}

		private static long FrameDataStartOffset(Stream stream)
		{
			stream.Position = 0;
			// The tag search starts at byte 0, so its distance is already absolute; the start code
			// distance is added to it, e.g. tag at 0x400 and start code 0x20 beyond give 0x420.
			long offset = DistanceBetween.Find(stream, stream.Position, 10000, ExportVideoFileClosingXmlTag);
			long offset2 = DistanceBetween.Find(stream, offset, 10000, StartCode);
			offset += offset2;
			return offset;
		}

		private static long GetIFrameHeaderOffset(Stream stream, long indexOffset)
		{
			long rangeStart = indexOffset - 300;
			// The result is absolute: the slice-end marker's distance within the 300 bytes before
			// the index, added to the range start.
			long offset = DistanceBetween.Find(stream, rangeStart, 300, SliceEnd);
			return rangeStart + offset;
		}

		private static byte[] BuildIframeHeader(Stream stream, long indexOffset)
		{
			try
			{
				long iFrameHeaderOffset = GetIFrameHeaderOffset(stream, indexOffset);
				// A record is a 4-byte marker, 4 bytes, a little-endian Int32 length, 4 more
				// bytes, then the payload; the length is read at marker + 8 and the payload starts
				// at marker + 16.
				stream.Position = iFrameHeaderOffset + 8;

				Span<byte> buffer = stackalloc byte[4];
				stream.ReadExactly(buffer);

				long sliceLen = BinaryPrimitives.ReadInt32LittleEndian(buffer);
				stream.Position += 4;

				// Negative lengths, or lengths past the end of the file, are rejected before
				// allocating.
				if (sliceLen < 0 || sliceLen > stream.Length - stream.Position)
				{
					throw new InvalidDataException("Slice length exceeds the bounds of the file.");
				}

				byte[] sliceBytes = new byte[sliceLen];
				stream.ReadExactly(sliceBytes);

				// Skips the next record's marker and the 4 bytes after it to reach its length.
				stream.Position += 8;
				stream.ReadExactly(buffer);
				long slice2Len = BinaryPrimitives.ReadInt32LittleEndian(buffer);
				stream.Position += 4;

				if (slice2Len < 0 || slice2Len > stream.Length - stream.Position)
				{
					throw new InvalidDataException("Slice length exceeds the bounds of the file.");
				}

				byte[] slice2Bytes = new byte[slice2Len];
				stream.ReadExactly(slice2Bytes);

				byte[] iFrameHeader = new byte[sliceLen + slice2Len];
				Buffer.BlockCopy(sliceBytes, 0, iFrameHeader, 0, (int)sliceLen);
				Buffer.BlockCopy(slice2Bytes, 0, iFrameHeader, (int)sliceLen, (int)slice2Len);

				return iFrameHeader;
			}
			catch (Exception error)
			{
				throw new InvalidOperationException("Failed to build iframe header.", error);
			}
		}

		private static CalreroParsedFrame StartFirstFrame(Stream stream)
		{
			try
			{
				// NAL unit types for NALU header
				List<byte> iFrame = [0x25, 0x45, 0x65];
				(long bytePosition, CalreroParsedFrame.FrameTypes frameType) start = (FrameDataStartOffset(stream), 0);
				stream.Position = start.bytePosition;

				bool firstFrameFound = false;
				long firstStartCode = -1;
				while (!firstFrameFound)
				{
					long offset = DistanceBetween.Find(stream, start.bytePosition, 1000, StartCode);
					// A start code is 3 bytes, so the NAL header byte follows it; on a match the
					// position rewinds 4 to point back at the start code.
					stream.Position = start.bytePosition + offset + 3;
					byte streamByte = (byte)stream.ReadByte();
					start.bytePosition = stream.Position;

					if (iFrame.Contains(streamByte))
					{
						stream.Position -= 4;
						firstStartCode = stream.Position;
						firstFrameFound = true;
					}
				}

				// The first frame runs from its start code to the next slice-end marker.
				long offsetFuzzy = DistanceBetween.Find(stream, firstStartCode, 10000, SliceEnd);
				return new CalreroParsedFrame
				{
					BytePosition = firstStartCode,
					FrameType = CalreroParsedFrame.FrameTypes.Reference,
					FrameLength = (uint)offsetFuzzy
				};
			}
			catch (Exception error)
			{
				throw new InvalidOperationException("Failed to build the first frame or first frame is not an Iframe.", error);
			}
		}

		private static CalreroParsedSegment BuildSegment(Stream stream, FormatCarvingOptions options, CancellationToken cancellationToken)
		{
			List<CalreroParsedFrame> parsedFrames = [];
			Span<byte> noCacheHeader = stackalloc byte[4];
			Span<byte> buffer = stackalloc byte[4];

			// NAL unit types for NALU header
			List<byte> iFrame = [0x25, 0x45, 0x65];
			List<byte> nonIframe = [0x01, 0x21, 0x41, 0x61, 0x06];
			// NAL type PPS (Picture Parameter Set) and SPS (Sequence Parameter Set)
			List<byte> parameters = [0x27, 0x28, 0x47, 0x48, 0x67, 0x68];

			(List<DateTime> iframeTimestamps, long indexOffsetBytePosition) = iFrameTimestampIndex(stream);

			// Both header calls search the same window before the index, so the header bytes and
			// iFrameHeaderOffset refer to the same record.
			byte[] iFrameHeader = BuildIframeHeader(stream, indexOffsetBytePosition);
			long iFrameHeaderOffset = GetIFrameHeaderOffset(stream, indexOffsetBytePosition);

			CalreroParsedFrame firstIFrame = StartFirstFrame(stream);

			parsedFrames.Add(firstIFrame);

			FileInfo recoveredFile = options.TemporaryDirectory.NewRandomFile();
			using Stream recoveredStream = recoveredFile.Create();

			// The recovered file opens with the header bytes followed by the first reference
			// frame.
			recoveredStream.Write(iFrameHeader);
			stream.CopyTo(recoveredStream, firstIFrame.BytePosition, firstIFrame.FrameLength.Value);

			while (stream.Position < iFrameHeaderOffset)
			{
				cancellationToken.ThrowIfCancellationRequested();

				// Scans in 4-byte steps for a slice-end or last-slice marker and skips any other
				// word.
				stream.ReadExactly(buffer);
				if (!buffer.SequenceEqual(SliceEnd.SearchBytes.Span) && !buffer.SequenceEqual(LastSlice.SearchBytes.Span))
				{
					continue;
				}

				stream.Position += 4;

				stream.ReadExactly(noCacheHeader);

				long sliceLenNoCache = BinaryPrimitives.ReadInt32LittleEndian(noCacheHeader);

				long sliceOffset = stream.Position += 4;
				stream.Position += sliceLenNoCache;

				// The test reduces to stream.Position >= iFrameHeaderOffset, so a payload ending
				// at or past the header records is not copied.
				if (indexOffsetBytePosition - stream.Position <= indexOffsetBytePosition - iFrameHeaderOffset)
				{
					break;
				}

				stream.CopyTo(recoveredStream, sliceOffset, (uint)sliceLenNoCache);

				// A slice-end marker only copies its payload, while a last-slice marker goes on to
				// search for the next frame.
				if (!buffer.SequenceEqual(LastSlice.SearchBytes.Span))
				{
					continue;
				}

				bool noMoreSlices = false;

				while (!noMoreSlices)
				{
					long fromPosition = stream.Position;
					long offsetStart = DistanceBetween.Find(stream, fromPosition + 16, 500, StartCode);
					// The search starts 16 bytes on, so 19 is those 16 plus the 3-byte start code,
					// landing on the NAL header byte.
					long streamOffsetStart = fromPosition + offsetStart + 19;

					stream.Position = streamOffsetStart;
					byte streamByte = (byte)stream.ReadByte();

					if (parameters.Contains(streamByte))
					{
						// After a parameter set, the header byte is read just past the next
						// ReferenceStartCode match.
						long offsetRStart = DistanceBetween.Find(stream, streamOffsetStart + 1, 2000, ReferenceStartCode);
						stream.Position = streamOffsetStart + 1 + offsetRStart + 3;
						streamByte = (byte)stream.ReadByte();
					}

					if (!iFrame.Contains(streamByte) && !nonIframe.Contains(streamByte))
					{
						// Unknown header bytes retry from the position after the byte just read.
						continue;
					}

					long sizeOffsetStart;
					long frameSize;
					if (iFrame.Contains(streamByte))
					{
						// For a reference frame, the start is 4 bytes back, at the start code, and
						// its size runs to the next slice-end marker.
						sizeOffsetStart = stream.Position - 4;
						long offsetSize = DistanceBetween.Find(stream, sizeOffsetStart, 10000, SliceEnd);
						frameSize = offsetSize;
					}
					else
					{
						// For other frames, the length sits 11 bytes before the header byte: with
						// the header byte at 1000, the length is read at 989 and the frame starts
						// at the start code, 997.
						stream.Position -= 12;
						stream.ReadExactly(noCacheHeader);
						frameSize = BinaryPrimitives.ReadInt32LittleEndian(noCacheHeader);
						sizeOffsetStart = stream.Position + 4;
					}

					// Header byte 0x06 is copied but recorded as no frame, and the inner loop
					// keeps looking; any other match records a frame and ends the inner loop.
					if (streamByte != 0x06)
					{
						CalreroParsedFrame nonAudioFrame = new() { FrameLength = (uint)frameSize, BytePosition = sizeOffsetStart };
						if (iFrame.Contains(streamByte))
						{
							nonAudioFrame.FrameType = CalreroParsedFrame.FrameTypes.Reference;
							// Every reference frame is preceded by its own copy of the header
							// bytes in the output.
							recoveredStream.Write(iFrameHeader.ToArray());
						}
						else
						{
							nonAudioFrame.FrameType = CalreroParsedFrame.FrameTypes.NonReference;
						}

						parsedFrames.Add(nonAudioFrame);
						stream.CopyTo(recoveredStream, sizeOffsetStart, (uint)frameSize);

						stream.Position = sizeOffsetStart + frameSize;
						noMoreSlices = true;
					}

					if (streamByte == 0x06)
					{
						stream.CopyTo(recoveredStream, sizeOffsetStart, (uint)frameSize);
						continue;
					}
				}
			}

			// assign timestamps only when the number of keyframes matches the index
			if (parsedFrames.Where(f => f.FrameType == CalreroParsedFrame.FrameTypes.Reference).ToList().Count == iframeTimestamps.Count)
			{
				AssignTimestamps(parsedFrames, iframeTimestamps);
			}


			return new CalreroParsedSegment
			{
				Frames = parsedFrames,
				SegmentType = CalreroParsedSegmentType.Video,
				FileLocation = recoveredFile.FullName
			};
		}

		public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
		{
			if (!PathHelper.TryGetInfo(nodeData.FilePath, out FileSystemInfo? fileSystemInfo)
				|| fileSystemInfo is not FileInfo { Exists: true } storageMediaFileInfo)
			{
				throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);
			}

			using Stream stream = storageMediaFileInfo.OpenRead();

			CalreroParsedSegment segment = BuildSegment(stream, options, options.Cancellation);

			CalreroParseResult result = new(nodeData.FilePath)
			{
				Status = CalreroParseResult.ParseResultStatus.Success,
				ParsedSegments = [segment]
			};

			return Task.FromResult(result);
		}
	}
}

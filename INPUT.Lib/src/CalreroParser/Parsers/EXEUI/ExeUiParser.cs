/*
 * Finds embedded "dmd" data and extracts its video frames, either from a file that starts with the
 * dmd pattern or from one whose trailer points to the data. Supports and ProcessUiExeFile both
 * locate the data through GetDmdStart. Processing then reads channel names, steps past a date
 * block, reads 32 stream headers, and walks each header's offset tables. WriteParsedFile then
 * copies frame bytes into one output file per stream and sub-channel. Every step repositions the
 * same shared stream, so the steps must run in this order.
 */
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.EXEUI;

public class ExeUiParser : IFileFormat
{
	public ExeUiParser(ILogger<ExeUiParser> logger) => Logger = logger;

	private ILogger<ExeUiParser> Logger { get; }

	/// <summary>
	/// Builds both search patterns once: the bare "dmd\0" bytes, and the same bytes preceded by
	/// four fixed marker bytes, which confirm an embedded start.
	/// </summary>
	static ExeUiParser()
	{
		DmdPattern = "dmd\0"u8.ToArray();
		var combinedBytes = new List<byte>
		                    {
			                    0x55,
			                    0xAA,
			                    0x55,
			                    0xAA,
		                    };
		combinedBytes.AddRange("dmd\0"u8);
		ExeDmdPattern = combinedBytes.ToArray();
	}

	/// <summary>
	/// Start offset returned when the file begins with the pattern; ProcessUiExeFile compares
	/// against it to choose how GetChannels finds the channel table.
	/// </summary>
	private const int RadDmdStart = 3;
	private const int BufferSize  = 16384;

	/// <summary>
	/// The distance between the DMD Header bytes
	/// </summary>
	private const int LevelOneDistanceBetweenData = 200;

	/// <summary>
	/// Used to read in only 4 bytes at a time
	/// </summary>
	private const int BytesToRead = 4;

	private static ReadOnlyMemory<byte> DmdPattern { get; }

	private static ReadOnlyMemory<byte> ExeDmdPattern { get; }

	public string Name => "dmd";

	/// <summary>
	/// Leaves the stream at whatever position GetDmdStart stopped at.
	/// </summary>
	public bool Supports(Stream stream) => GetDmdStart(stream) >= 0;

	/// <summary>
	/// Returns -1 when no data is found. Otherwise it checks the pattern 24 bytes from the end,
	/// moves 8 bytes on and reads a big-endian 64-bit value whose value minus 21 is the candidate
	/// start. For example, a trailer value of 1021 gives 1000, which is accepted only if the marker
	/// pattern sits at offset 993.
	/// </summary>
	private static long GetDmdStart(Stream stream)
	{
		if (stream.MatchesPattern(DmdPattern, 0))
		{
			return RadDmdStart;
		}

		if (stream.Length < 24)
		{
			return -1;
		}

		_ = stream.Seek(-24, SeekOrigin.End);

		if (!stream.MatchesPattern(DmdPattern))
		{
			return -1;
		}

		stream.Position += 8;

		using var integerReader = new BigEndianReader(stream, Encoding.ASCII, true);
		var       locationInFile = integerReader.ReadInt64() - 21;

		if (stream.Length < locationInFile)
		{
			return -1;
		}

		return stream.MatchesPattern(ExeDmdPattern, locationInFile - 7)
			       ? locationInFile
			       : -1;
	}

	/// <summary>
	/// The output base is a fresh random name in the temporary directory, and segment files are
	/// named by appending to it; the work runs synchronously.
	/// </summary>
	public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatBuilder.FormatCarvingOptions options)
	{
		var filePath    = nodeData.FilePath;
		var baseFolder  = options.TemporaryDirectory.NewRandomFile()
		                         .FullName;
		var parseResult = ProcessUiExeFile(
			filePath,
			baseFolder,
			Logger,
			options.Cancellation);

		return Task.FromResult(parseResult);
	}

	public static CalreroParseResult ProcessUiExeFile(string inputFile, string outputFile, ILogger logger, CancellationToken cancellationToken)
	{
		Guard.IsNotNullOrWhiteSpace(inputFile);
		Guard.IsNotNullOrWhiteSpace(outputFile);

		// Status starts as an error, so an early return or a caught exception reports failure;
		// only finishing every header sets Success, while cancellation is rethrown.
		var result = new CalreroParseResult(inputFile)
		             {
			             Status = CalreroParseResult.ParseResultStatus.ErrorEncountered,
		             };

		try
		{
			var inputFileInfo = new FileInfo(inputFile);
			using var stream  = inputFileInfo.OpenRead();

			using var integerReader = new BigEndianReader(stream, Encoding.ASCII);

			var dmdStart = GetDmdStart(stream);

			if (dmdStart < 0)
			{
				//This file does not support/have dmd data
				return result;
			}

			var isDmdFile = dmdStart == RadDmdStart;
			// Must run before the stream is positioned at dmdStart, because GetChannels seeks
			// elsewhere in the file.
			var channels  = GetChannels(integerReader, isDmdFile);

			stream.Position = dmdStart;

			Span<byte> dataBytes = stackalloc byte[9];
			stream.ReadExactly(dataBytes);
			// The upper four bits of the third byte give the number of size tables per level-two
			// entry; for example, 0x20 gives 2.
			var numSizes = dataBytes[2] >> 4;

			// Called only to move the stream past the date block; the date is discarded.
			_ = GetDate(stream);

			var headers = GetHeaderInfo(stream);

			SetChannelNames(channels, headers);

			foreach (var hd in headers.Where(h => h.Locations.Any()))
			{
				cancellationToken.ThrowIfCancellationRequested();
				hd.GetFrames(stream, numSizes, cancellationToken);
				var segments = WriteParsedFile(hd, stream, outputFile, logger, cancellationToken);

				result.ParsedSegments.AddRange(segments);
			}
		}
		catch (OperationCanceledException)
		{
			throw;
		}
		catch (Exception ex)
		{
			logger.LogError(ex, "Error processing UI Exe file");
			result.Status = CalreroParseResult.ParseResultStatus.ErrorEncountered;
			return result;
		}

		result.Status = CalreroParseResult.ParseResultStatus.Success;
		return result;
	}

	/// <summary>
	/// Writes one file per distinct frame ChannelName, named base + stream number + "_" +
	/// sub-channel; for example "/tmp/abc", stream 3 and "640x480" give "/tmp/abc3_640x480". Groups
	/// made only of audio frames get no file or segment, and frame indexes restart at 1 in each
	/// file.
	/// </summary>
	internal static List<CalreroParsedSegment> WriteParsedFile(StreamHeader hd, Stream inputStream, string outputFile, ILogger logger, CancellationToken cancellationToken = default)
	{
		Span<byte> buffer = new byte[BufferSize];

		var subChannels    = hd.Frames.Select(f => f.ChannelName).Distinct();
		var outputSegments = new List<CalreroParsedSegment>();

		foreach (var subChannel in subChannels)
		{
			var tempName = $"{outputFile}{hd.StreamNumber.ToString(CultureInfo.InvariantCulture)}_{subChannel}";

			var outputSegment = new CalreroParsedSegment()
			                    {
				                    ChannelName = string.IsNullOrWhiteSpace(subChannel)
					                                  ? hd.ChannelName
					                                  : $"{hd.ChannelName} - {subChannel}",
				                    SegmentType  = CalreroParsedSegmentType.Video,
				                    FileLocation = tempName,
			                    };
			var frames = hd.Frames.Where(x => x.ChannelName == subChannel).ToList();

			if (frames.All(x => x.FrameType == CalreroParsedFrame.FrameTypes.Audio))
			{
				// Don't save setup files for audio
				continue;
			}

			outputSegments.Add(outputSegment);
			using var fs = File.Create(outputSegment.FileLocation, 65535);
			var i        = 1;

			var refFoundInSegment = false;

			foreach (var frame in frames)
			{
				cancellationToken.ThrowIfCancellationRequested();

				if (outputSegment.SegmentType == CalreroParsedSegmentType.Video)
				{
					// Frames before the first reference frame are dropped, so each file begins
					// with a reference frame.
					if (!refFoundInSegment && frame.FrameType != CalreroParsedFrame.FrameTypes.Reference)
					{
						continue;
					}

					refFoundInSegment = true;
				}


				if (frame.OriginalOffset is { } originalOffset)
				{
					outputSegment.Frames.Add(frame);
					frame.Index = i++;

					_ = inputStream.Seek(originalOffset, SeekOrigin.Begin);

					try
					{
						var count = 0;

						// Copies in chunks of at most 16384 bytes, so a 40000-byte frame is read
						// as 16384, 16384 and 7232 bytes, stopping early at end of stream.
						while (count < frame.FrameLength && inputStream.Position < inputStream.Length)
						{
							var result = inputStream.Read(buffer[..(int)Math.Min((frame.FrameLength.GetValueOrDefault() - count), buffer.Length)]);

							// Only the first chunk of a reference frame is checked. An SPS failure
							// is logged and rethrown, failing the whole file, while any other copy
							// error is logged and the loop moves on to the next frame.
							if (frame.FrameType is CalreroParsedFrame.FrameTypes.Reference && count == 0 && !Sps.IsValidNal(buffer))
							{
								throw new InvalidFrameException("Reference frame does not have a valid SPS.");
							}

							count += result;

							fs.Write(buffer[..result]);
						}
					}
					catch (InvalidFrameException ex)
					{
						logger.LogError(ex, "Invalid frame data encountered");
						throw;
					}
					catch (Exception ex)
					{
						logger.LogError(ex, "Error copying frame bytes");
					}
				}
				else
				{
					throw new InvalidOperationException("Original offset must be set");
				}
			}
		}

		return outputSegments;
	}

	/// <summary>
	/// The 4-byte value is an absolute offset: after the read, seeking by value minus start minus 4
	/// lands exactly on it. The date fields there are then read. An out-of-range month or day makes
	/// the DateTime constructor throw, which ProcessUiExeFile reports as an error.
	/// </summary>
	public static DateTime? GetDate(Stream stream)
	{
		var startOfMaybeDmd = stream.Position;
		Span<byte> date = stackalloc byte[BytesToRead];
		stream.ReadExactly(date);
		var tillDmd = BinaryPrimitives.ReadUInt32BigEndian(date);
		_ = stream.Seek(tillDmd - startOfMaybeDmd - 4, SeekOrigin.Current);
		stream.ReadExactly(date[..2]);
		var year = BinaryPrimitives.ReadUInt16BigEndian(date[..2]);
		stream.ReadExactly(date[..1]);
		var month = date[0];
		stream.ReadExactly(date[..1]);
		var day = date[0];

		return new DateTime(year, month, day);
	}

	/// <summary>
	/// Pairs names to headers by index, so headers beyond the name count keep an empty name.
	/// </summary>
	public static void SetChannelNames(List<string> channelNames, List<StreamHeader> headerData)
	{
		for (var i = 0; i < channelNames.Count; i++)
		{
			headerData[i].ChannelName = channelNames[i];
		}
	}

	/// <summary>
	/// After the stream moves to the next non-zero 4-aligned location, the code steps back in
	/// 200-byte blocks to the table start. For example, with start 1000 and a found position of
	/// 1412, skip is 2 and reading begins at 1004. With a found position of 1206, 998 falls before
	/// the start, so skip drops to 0 and reading begins at 1198.
	/// </summary>
	private static List<StreamHeader> GetHeaderInfo(Stream fs)
	{
		var         dataArrays = new List<StreamHeader>();
		Span<byte>  buffer     = new byte[LevelOneDistanceBetweenData];
		var         start      = fs.Position;

		_ = fs.FindNextNonZeroLocationAlignedOnLength(4);

		var skip = (int)((fs.Position - start - 4) / LevelOneDistanceBetweenData);
		var next = fs.Position - 8 - skip * LevelOneDistanceBetweenData;

		if (next < start)
		{
			skip--;
			next = fs.Position - 8 - skip * LevelOneDistanceBetweenData;
		}

		_ = fs.Seek(next, SeekOrigin.Begin);

		for (var x = 1; x <= 32; x++)
		{
			var locations = new List<long>();

			_ = fs.Read(buffer);
			var m = new SpanReader(buffer);
			var read = false;

			while (m.Position < LevelOneDistanceBetweenData)
			{
				var y = BinaryPrimitives.ReadInt64BigEndian(m.Read(BytesToRead * 2));

				// Stops on a leading zero, on a zero after a location has been read, or, after a
				// read, on a value whose only set bits lie in 0xff0000; negative values are
				// skipped.
				if (y == 0 && (read || m.Position == BytesToRead * 2) || read && (y & 0xff0000) == y)
				{
					//Empty
					break;
				}

				if (y > 0)
				{
					locations.Add(y);
					read = true;
				}
			}

			dataArrays.Add(new StreamHeader(x, locations));
		}

		return dataArrays;
	}

	/// <summary>
	/// For a file that starts with the pattern, the value at offset 12 minus 4 locates the pointer;
	/// otherwise, the pointer is the file's last 4 bytes. The pointer is the table start. After
	/// fixed skips, a count byte of 5 yields 4 names, each 256 characters cut at the first NUL, and
	/// a count of 0 yields none.
	/// </summary>
	private static List<string> GetChannels(BigEndianReader reader, bool isDmdFile)
	{
		var stream = reader.BaseStream;
		var names  = new List<string>();

		long ChannelInfoStart()
		{
			stream.Position = ChannelInfoOffset();
			return reader.ReadUInt32();
		}

		long ChannelInfoOffset()
		{
			if (isDmdFile)
			{
				stream.Position = 12;
				return reader.ReadUInt32() - 4;
			}

			return stream.Length - 4;
		}

		stream.Position = ChannelInfoStart();
		stream.Position += 6;
		var nameCount = reader.ReadByte();
		stream.Position += 1;
		stream.Position += 4;
		stream.Position += 256;

		for (var i = 0; i < nameCount - 1; i++)
		{
			var    end  = reader.ReadChars(256).AsSpan();
			string name = new string(end[..end.IndexOf("\0".AsSpan())]);
			names.Add(name);
		}

		return names;
	}
}

/*
 * Recovers video and audio streams from files that start with Identifier1 and carry one of three
 * tag strings. Parse picks the matching named format and lets the frame processor split the file
 * into frames. It writes each stream's frames, grouped by stream index and audio flag, into their
 * own temporary file and returns one segment per group. Video groups also get keyframe timestamps
 * from DxaIndex when the index size matches.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.DXA
{
	public class DxaParser : IFileFormat
	{
		private IFileFormatCollection formatCollection;
		private IFrameProcessor frameProcessor;

		public DxaParser(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
		{
			this.formatCollection = formatCollection;
			this.frameProcessor = frameProcessor;
		}

		public string Name => "BOSCH_DXA";

		private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[]
		{
			0x75, 0x4E, 0x88, 0xD8, 0x40, 0x0A, 0x66, 0x45, 0xAC, 0x7D, 0x81, 0x08
		};

		public bool Supports(Stream stream)
		{
			return stream.MatchesPattern(Identifier1, 0) && GetAceformatString(stream) is not null;
		}

		/// <summary>
		/// Tags are tried in the order qbox, DVR35K, DVR600, and the first match wins; qbox is
		/// searched over a wider range than the other two.
		/// </summary>
		private static string? GetAceformatString(Stream stream)
		{
			if (stream.ContainsPattern(DxaQboxIdentifier.Span, (400, 10000)))
			{
				return "dxa_qbox";
			}
			else if (stream.ContainsPattern(DxaDvr35kIdentifier.Span, (400, 600)))
			{
				return "dvr_dxa35k";
			}
			else if (stream.ContainsPattern(DxaDvr600Identifier.Span, (400, 600)))
			{
				return "dvr_dxa600";
			}

			return null;
		}

		private static ReadOnlyMemory<byte> DxaQboxIdentifier { get; } = "qbox"u8.ToArray();
		private static ReadOnlyMemory<byte> DxaDvr35kIdentifier { get; } = "DVR35K"u8.ToArray();
		private static ReadOnlyMemory<byte> DxaDvr600Identifier { get; } = "DVR600"u8.ToArray();

		public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
		{
			if (!PathHelper.TryGetInfo(nodeData.FilePath, out FileSystemInfo? fileSystemInfo)
				|| fileSystemInfo is not FileInfo { Exists: true } storageMediaFileInfo)
			{
				throw new InvalidOperationException($"{Name} cannot convert {nodeData.FilePath}");
			}

			using Stream stream = storageMediaFileInfo.OpenRead();

			string? aceformatName = GetAceformatString(stream);

			if (aceformatName is null || formatCollection.GetNamedFormat(aceformatName) is not FormatBuilder.FormatBuilder format)
			{
				throw new InvalidOperationException($"Could not find aceformat.");
			}

			List<CalreroParsedFrame> parsedFrames = [.. frameProcessor.Process(stream, format, options.Cancellation)];

			CalreroParseResult result = new(storageMediaFileInfo.FullName)
			{
				Status = CalreroParseResult.ParseResultStatus.Success
			};

			// Groups are ordered by stream index with video before audio, since false sorts before
			// true.
			foreach (IGrouping<(int streamIndex, bool isAudio), CalreroParsedFrame> group in parsedFrames
				.GroupBy(f => (streamIndex: f.StreamIndex, isAudio: f.FrameType == CalreroParsedFrame.FrameTypes.Audio))
				.OrderBy(g => g.Key.streamIndex)
				.ThenBy(g => g.Key.isAudio))
			{
				options.Cancellation.ThrowIfCancellationRequested();

				bool isVideo = !group.Key.isAudio;
				List<CalreroParsedFrame> frames = group.ToList();

				// Every group, audio or video, gets a fresh temporary file that its segment later
				// points to.
				FileInfo recoveredFile = options.TemporaryDirectory.NewRandomFile();
				using Stream recoveredStream = recoveredFile.Create();

				if (isVideo)
				{
					// trying to match with DXA index timestamps
					try
					{
						// The index is read again for every video group, and each pass only stamps
						// keyframes of the current stream.
						List<DateTime>? iframeTimestamps = DxaIndex.Parse(parsedFrames, stream, options.Cancellation);

						if (iframeTimestamps is not null)
						{
							// The index holds the key frames of all streams in file order.
							List<CalreroParsedFrame> keyframes = parsedFrames.Where(f => f.FrameType == CalreroParsedFrame.FrameTypes.Reference).ToList();

							// The timestamp list counts the reference frames of all streams, and
							// DxaIndex returns it only when that count matches, so index i stays
							// in range.
							for (int i = 0; i < keyframes.Count; i++)
							{
								options.Cancellation.ThrowIfCancellationRequested();
								if (keyframes[i].StreamIndex == group.Key.streamIndex)
									keyframes[i].Timestamp = iframeTimestamps[i];
							}
						}
					}
					catch (Exception error)
					{
						throw new InvalidOperationException("Failed to retrieve frame rate.", error);
					}
				}

				foreach (CalreroParsedFrame frame in frames)
				{
					if (isVideo)
					{
						options.Cancellation.ThrowIfCancellationRequested();
						// Insert bytes are written ahead of the frame data in the recovered
						// stream.
						frame.WriteInsertBytes(stream, recoveredStream);
						// Nullable arithmetic leaves the shift null if either value is missing;
						// with BytePosition 1000, StartOfVideo 540 and OriginalOffset 500 the copy
						// starts at 1040.
						long? offset = frame.StartOfVideo - frame.OriginalOffset;
						if (offset.HasValue)
						{
							stream.CopyTo(recoveredStream, frame.BytePosition + offset.Value, frame.FrameLength!.Value);
						}
						else
						{
							stream.CopyTo(recoveredStream, frame.BytePosition, frame.FrameLength!.Value);
						}
					}
					else
					{
						options.Cancellation.ThrowIfCancellationRequested();
						// skip the intra header
						stream.CopyTo(recoveredStream, frame.StartOfVideo!.Value, frame.FrameLength!.Value - 28);
					}
				}

				// Each group becomes one segment whose type follows the group's audio flag.
				CalreroParsedSegment segment = new()
				{
					Frames = frames,
					FileLocation = recoveredFile.FullName,
					SegmentType = isVideo ? CalreroParsedSegmentType.Video : CalreroParsedSegmentType.Audio
				};

				result.ParsedSegments.Add(segment);
			}

			return result;
		}
	}
}

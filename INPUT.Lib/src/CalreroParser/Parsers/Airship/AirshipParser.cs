/*
 * Turns parsed Airship input files into segments. Frames of one channel and encoding, gathered
 * from every input file, are copied in timestamp order into a single temporary file and indexed by
 * their position there. G.711 and G.726 audio gets a WAV header, and other encodings are written
 * raw. For AAC, the written file is reopened with the FFmpeg bindings and frame timestamps are
 * recomputed from packet timestamps.
 */
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;

using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

using Microsoft.Extensions.Logging;

using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public class AirshipParser : IAirshipParser
{
	public AirshipParser(ILogger<AirshipParser> logger)
	{
		this.Logger = logger ?? throw new ArgumentNullException(nameof(logger));
	}

	private ILogger<AirshipParser> Logger { get; }

	/// <summary>
	/// Empty frame lists are dropped before grouping because the group key reads the first frame's
	/// encoding. One segment is produced per channel and encoding pair, ordered by channel name.
	/// </summary>
	public IReadOnlyList<CalreroParsedSegment> Parse(IEnumerable<AirshipInputFile> files, FormatCarvingOptions options)
	{
		return files.SelectMany(input => input.Streams
			                       .Select(x => (File: input, x.Value)))
			.Where(x => x.Value.Count > 0)
			.GroupBy(x => (Channel: x.File.Channel, x.Value[0].EncodeType))
			.OrderBy(x => x.Key.Channel)
			.Select(channel => NewSegment(options, channel, options.Cancellation))
			.ToList();
	}

	private CalreroParsedSegment NewSegment(FormatCarvingOptions options, IGrouping<(string Channel, AirshipEncoding EncodeType), (AirshipInputFile File, IReadOnlyList<FrameInfo> Frames)> channel, CancellationToken cancellationToken)
	{
		ProcessingProgress progress = new();

		List<CalreroParsedFrame> frames = [];

		string file = options.TemporaryDirectory.NewRandomFile().FullName;

		using (Stream outputStream = File.OpenWrite(file))
		using (BinaryWriter binaryWriter = GetBinaryWriter(outputStream, channel.Key.EncodeType))
		{
			FileStream? inputStream = null;

			// OrderBy is stable, so frames with equal timestamps keep their input order; sorting
			// by time merges frames across files and may alternate between media files.
			IEnumerable<(FileInfo MediaFile, FrameInfo Frame)> frameData = channel
				.SelectMany(pair => pair.Frames.Select(frame => (pair.File.MediaFile, Frame: frame)))
				.OrderBy(pair => pair.Frame.FrameTime);

			try
			{
				foreach ((FileInfo MediaFile, FrameInfo Frame) in frameData)
				{
					cancellationToken.ThrowIfCancellationRequested();

					options.Progress?.Report(progress);

					// The input stream is reopened only when the media file changes, so a run of
					// frames from one file shares a single open stream.
					if (inputStream == null || !string.Equals(inputStream.Name, MediaFile.FullName, StringComparison.Ordinal))
					{
						inputStream?.Dispose();
						inputStream = MediaFile.OpenRead();
					}

					// BytePosition is read before the copy, so it marks where this frame's bytes
					// start in the output, after any WAV header.
					frames.Add(new CalreroParsedFrame
					           {
						           OriginalOffset = Frame.Offset,
						           BytePosition = outputStream.Position,
						           FrameType = Frame.FrameType switch
						                       {
							                       AirshipFrameType.IFrame => CalreroParsedFrame.FrameTypes.Reference,
							                       AirshipFrameType.PFrame => CalreroParsedFrame.FrameTypes.NonReference,
							                       AirshipFrameType.Audio => CalreroParsedFrame.FrameTypes.Audio,
							                       _ => CalreroParsedFrame.FrameTypes.Unknown
						                       },
						           Timestamp = Frame.FrameTime
					           });

					inputStream.CopyTo(outputStream, Frame.Offset, Frame.Size);
				}
			}
			finally
			{
				inputStream?.Dispose();
			}
		}

		if (channel.Key.EncodeType == AirshipEncoding.Aac)
		{
			FixupAacTiming(file, frames, cancellationToken);
		}

		return new CalreroParsedSegment
		       {
			       ChannelName = channel.Key.Channel,
			       FileLocation = file,
			       Frames = frames
		       };
	}

	/// <summary>
	/// For the three telephony codecs the WAV header declares mono, 8000 Hz and 8 bits per sample;
	/// any other encoding gets a plain writer.
	/// </summary>
	internal static BinaryWriter GetBinaryWriter(Stream stream, AirshipEncoding encoding)
	{
		WavFormat? format = encoding switch
		                    {
			                    AirshipEncoding.G711Mulaw => WavFormat.Mulaw,
			                    AirshipEncoding.G711Alaw => WavFormat.Alaw,
			                    AirshipEncoding.G726 => WavFormat.G726,
			                    _ => null,
		                    };

		return format switch
		       {
			       { } wavFormat => new WaveStreamWriter(stream, new WavHeader(wavFormat, 1, 8000, 8)),
			       _ => new BinaryWriter(stream),
		       };
	}

	[SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope")]
	private void FixupAacTiming(string path, IReadOnlyList<CalreroParsedFrame> frames, CancellationToken p)
	{
		// Nothing is done without frames or when the first frame has no timestamp, because that
		// first timestamp anchors all the others.
		if (frames is not
		    [
			    { Timestamp: { } startTime },
			    ..
		    ])
		{
			return;
		}

		// An InvalidDataException from decoding is ignored, and frames updated before it was
		// thrown keep their new timestamps.
		try
		{
			using FormatContext? format = new(new FileInfo(path));

			// Only a file read as exactly one AAC stream is adjusted; otherwise the copied
			// timestamps stay as they are.
			if (format is null || format.Streams.Count != 1 || format.Streams[0].CodecParameters.CodecId != CodecId.Aac)
			{
				return;
			}

			global::Norderio.Ffmpeg.native.avutil.AVRational timeBase = format.Streams[0].TimeBase;

			// Packets pair with frames in order, and Zip stops at the shorter sequence. For
			// example, with time base 1/44100 a packet at pts 88200 puts its frame two seconds
			// after the first frame.
			format.Packets(Logger, p)
				.Zip(frames)
				.ForEach(pair =>
				         {
					         (Packet packet, CalreroParsedFrame frame) = pair;

					         TimeSpan timeOffset = packet.Pts.ToTimeSpan(timeBase);

					         frame.Timestamp = startTime + timeOffset;
				         });
		}
		catch (InvalidDataException)
		{
		}

		return;
	}
}

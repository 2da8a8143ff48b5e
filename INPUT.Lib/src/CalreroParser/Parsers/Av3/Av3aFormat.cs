/*
 * Recognizes AV3A audio files and extracts their frames, parsing the container from a second read
 * handle on the file and copying each frame's bytes into the output stream while yielding a record
 * of where each frame came from and where it went.
 */
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;
using System.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// AV3A format parser.
/// </summary>
public class Av3aFormat : Av3FileFormatBase
{
	/// <summary>
	/// A new header is built on every access.
	/// </summary>
	public static PcmWavHeader WaveHeader => new PcmWavHeader(WavFormat.AdpcmMs, 1, 16_000, 4);

	protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Audio;

	public override bool Supports(Stream stream)
		=> base.Supports(stream) &&
			CustomParserHelpers.MatchesPattern(stream, [0x1A, 0, 0, 0, 0, 0, 0], offset: 0x297) &&
			CustomParserHelpers.MatchesPattern(stream, [0, 1, 2, 0], offset: 0x2cc);

	protected override IEnumerable<CalreroParsedFrame> ParseFrames(FileInfo file, Stream stream)
	{
		using var tmp = file.OpenRead();
		var container = Av3Container.Parse(tmp);

		// Zip stops at the shorter of Frames and Psmh, and Index numbers the frames in one
		// sequence across all tracks.
		var audioFrames = container.Tracks
			.SelectMany(t => t.Frames
				.Zip(t.Psmh)
			)
			.Index()
			.Select(x =>
			{
				var (frame, psmh) = x.Item;
				// A frame without an offset leaves the read position as it is, and that position
				// is recorded as OriginalOffset.
				if (frame.Offset.HasValue)
				{
					tmp.Position = frame.Offset.Value;
				}
				var calreroFrame = new CalreroParsedFrame
				{
					OriginalOffset = tmp.Position,
					Index = x.Index,
					FrameType = CalreroParsedFrame.FrameTypes.Audio,
					Timestamp = psmh.Timestamp,
					FrameLength = frame.Size,
					BytePosition = stream.Position,
				};
				tmp.CopyTo(stream, tmp.Position, frame.Size);
				return calreroFrame;
			});
		foreach (var audioFrame in audioFrames)
		{
			yield return audioFrame;
		}
	}
}

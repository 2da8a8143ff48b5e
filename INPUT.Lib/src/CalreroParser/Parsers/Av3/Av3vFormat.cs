using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// AV3V format parser: the video sibling of <see cref="Av3aFormat"/>. It claims the AV3 bodies that the audio
/// format, tried before it, leaves.
/// </summary>
public class Av3vFormat : Av3FileFormatBase
{
	protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Video;

	protected override IEnumerable<CalreroParsedFrame> ParseFrames(FileInfo file, Stream stream)
	{
		// A second handle is opened so reading the container does not move the position of the
		// output stream.
		using var tmp = file.OpenRead();
		var container = Av3Container.Parse(tmp);

		foreach (var (frame, psmh) in container.Tracks.SelectMany(t => t.Frames.Zip(t.Psmh)))
		{
			// Frames without an offset are read from where the previous copy ended.
			if (frame.Offset.HasValue)
			{
				tmp.Position = frame.Offset.Value;
			}
			var calreroFrame = new CalreroParsedFrame
			{
				OriginalOffset = tmp.Position,
				// Key frames are the track's sync samples.
				FrameType = frame.IsKeyFrame ? CalreroParsedFrame.FrameTypes.Reference : CalreroParsedFrame.FrameTypes.NonReference,
				Timestamp = psmh.Timestamp,
				FrameLength = frame.Size,
				BytePosition = stream.Position,
			};
			tmp.CopyTo(stream, tmp.Position, frame.Size);
			yield return calreroFrame;
		}
	}
}

/*
 * Decodes vault video frames through a PFrameProcessor into a segment written to the output file.
 * It then gives each decoded frame a timestamp taken from the capture time of its source frame.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Codecs;

internal class Fl4Mpeg : Fl4InputStreamBase
{
	protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Video;

	public override CalreroParsedSegment Parse(IEnumerable<IVaultFrame> frames, FileInfo outputFile)
	{
		var decoder = new PFrameProcessor();
		var frameList = frames.ToList();
		var frameInfoSequence = frameList.Select(frame => new IPFrameProcessor.FrameInfo(frame.File, frame.FrameOffset, frame.FrameLength, frame.IsIFrame));
		var parsed = decoder.Decode(frameInfoSequence, outputFile);
		// Zip pairs frames by position and stops at the shorter list, so each timestamp lands on
		// the decoded frame at the same index.
		frameList.Zip(parsed.Frames).ForEach(pair =>
		{
			var (frame, parsedFrame) = pair;
			// CaptureDateTime is a fractional day count, so a value of 1.5 gives Epoch plus 36
			// hours.
			parsedFrame.Timestamp = Epoch.AddDays(frame.CaptureDateTime);
		});
		return parsed;
	}
}

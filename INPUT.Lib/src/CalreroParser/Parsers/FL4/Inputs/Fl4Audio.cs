/*
 * Writes PCM audio frames to a mono WAV file. The WAV header takes its sample rate and bits per
 * sample from the first frame, and the base Parse fills the opened output stream.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;

internal class Fl4Audio : Fl4InputStreamBase
{
	protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Audio;

	public override CalreroParsedSegment Parse(IEnumerable<IVaultFrame> frames, FileInfo outputFile)
	{
		var frameList = frames.ToList();
		// At least one frame is needed because the header is built from frameList[0].
		Guard.HasSizeGreaterThan(frameList, 0);
		var header = new WavHeader(WavFormat.Pcm, 1, frameList[0].WidthOrSamplingFreq, (short)frameList[0].HeightOtBitsPerSample);
		using var output = outputFile.Open(FileMode.Create, FileAccess.Write);
		using var waveWriter = new WaveStreamWriter(output, header, false);
		return Parse(frames, output);
	}
}

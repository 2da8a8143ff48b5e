/*
 * Writes H.264 frames to a file, reordering each frame's NAL units so that SEI, SPS and PPS come
 * first.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;
using INPUT.Lib.CalreroParser.Utilities;
using H264 = INPUT.Lib.CalreroParser.Utilities.H264;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;

internal class Fl4H264 : Fl4InputStreamBase
{
	protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Video;

	public override CalreroParsedSegment Parse(IEnumerable<IVaultFrame> frames, FileInfo outputFile)
	{
		using var stream = outputFile.Open(FileMode.Create, FileAccess.Write);
		return Parse(frames, stream);
	}

	/// <summary>
	/// Each NAL unit spans from its offset to the next unit's offset, or to the end of memory for
	/// the last unit. Sort keys -4, -2 and -1 put SEI, SPS and PPS first, and the other units keep
	/// their offset order. For example, AUD@0, SPS@6, PPS@20 and slice@28 are written as SPS, PPS,
	/// AUD, slice.
	/// </summary>
	protected override void Write(Memory<byte> memory, Stream stream)
	{
		using var ms = memory.AsStream();
        var nalHeaders = new H264.H264Parser(ms).ToList();

        nalHeaders.Select((x, i) => (x, i < nalHeaders.Count - 1 ? nalHeaders[i + 1].Offset : memory.Length))
                  .OrderBy(x => x.Item1.Type switch
                       {
                           H264.NalUnitType.Sei => -4,
                           H264.NalUnitType.Sps => -2,
                           H264.NalUnitType.Pps => -1,
                           _                    => x.Item1.Offset,
                       })
                  .ForEach(pair =>
                   {
                       var (nalHeader, nextLocation) = pair;
                       var allLocation               = (int)nalHeader.Offset;
                       stream.Write(memory[allLocation..(int)nextLocation].Span);
                   });
	}
}

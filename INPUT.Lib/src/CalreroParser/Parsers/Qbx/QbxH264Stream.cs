/*
 * Turns one QBX video box's length-prefixed frames into a byte sequence where NalHeader.Indicator
 * comes before each frame's bytes, for QbxStreamBase to write out.
 */
using System;
using System.Collections.Generic;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

internal class QbxH264Stream : QbxStreamBase
{
	protected override CalreroParsedSegmentType SegmentType =>
		CalreroParsedSegmentType.Video;

	protected override IEnumerable<ReadOnlyMemory<byte>> Carve(BigEndianReader reader, QBox box)
	{
		var stream = reader.BaseStream;
		stream.Position = box.DataStart + 16;
		var boxEnd = box.Offset + box.Length;
		while (stream.Position < boxEnd - 4)
		{
			long frameLength = reader.ReadInt32();
			// A zero length is skipped because its four bytes are already read. A negative length,
			// or one running past the box end, ends the box.
			if (frameLength == 0)
			{
				continue;
			}

			if (frameLength < 0 || frameLength > boxEnd - stream.Position)
			{
				yield break;
			}

			yield return NalHeader.Indicator;
			foreach (var slice in stream.ReadSlice(stream.Position, frameLength))
			{
				yield return slice;
			}
		}
	}
}

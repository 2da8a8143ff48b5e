using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.Utilities;
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.DAT_V2;

internal static class DatFrameParser
{
    /// <summary>
    /// Used only as search targets for resynchronising; frame types are looked up through
    /// DatUtils.FrameIndicatorTypes instead.
    /// </summary>
    public static FuzzyByteArray IFrameIndicator { get; } = new byte[] { 0x32, 0x64, 0x63 };
	public static FuzzyByteArray PFrameIndicator { get; } = new byte[] { 0x33, 0x64, 0x63 };

	/// <summary>
	/// Audio and video frames with the same stream index go to separate lists, each keeping
	/// insertion order.
	/// </summary>
	public static void AddFrame(Dictionary<(int StreamIndex, bool IsAudio), List<CalreroParsedFrame>> dict, CalreroParsedFrame frame)
	{
		bool isAudio = frame.FrameType == CalreroParsedFrame.FrameTypes.Audio;
		var key = (frame.StreamIndex, isAudio);

		if (!dict.TryGetValue(key, out List<CalreroParsedFrame>? list))
		{
			list = [];
			dict[key] = list;
		}

		list.Add(frame);
	}

    /// <summary>
    /// Searches from the current position across the bytes up to limitOffset, and returns an
    /// absolute position as the start plus the returned distance.
    /// </summary>
    public static long TrySeekToNextFrame(Stream stream, long limitOffset)
    {
        long startOfSeek = stream.Position;

        long match = DistanceBetween.First(stream, startOfSeek, limitOffset - startOfSeek, IFrameIndicator, PFrameIndicator);
        return startOfSeek + match;
    }

	public static List<CalreroParsedFrame> ParseFrames(Stream stream)
	{
		List<CalreroParsedFrame> result = [];

		Span<byte> span = stackalloc byte[3];

		// Frame indexes end a few bytes before this anyways
		long limitOffset = 0x03FF0000;

		// We need to find the start of the file
		var firstPosition = TrySeekToNextFrame(stream, limitOffset);
        if (firstPosition <= 0) throw new InvalidDataException("No valid frame indicator found before index offset.");

        // The stream-id byte sits one byte before the indicator. For example, a match at 0x100
        // starts header reading at 0xFF, and a match at 0 leaves no room for it, so that is
        // rejected above.
        stream.Position = firstPosition - 1;

        // The loop stops at whichever comes first, the fixed limit or the end of the file.
        var maxStreamIndex = Math.Min(limitOffset, stream.Length);
		while (stream.Position < maxStreamIndex)
		{
			var start = stream.Position;

			int streamIdInt = stream.ReadByte();
			
			if (streamIdInt < 0) // EOF
				break;
			
			byte streamIdentifier = (byte)streamIdInt;

			// Frame indicator
			stream.ReadExactly(span);
			var indicator = DatUtils.ToKey(span);
			if (!DatUtils.FrameIndicatorTypes.TryGetValue(indicator, out var frameType))
			{
                var newOffset = TrySeekToNextFrame(stream, limitOffset);
                // Parsing stops if no later indicator is found, so the loop cannot restart at the
                // same place.
                if (newOffset <= 0 || newOffset <= stream.Position) break;

                stream.Position = newOffset - 1;
				continue;
			}

			// Frame length
			stream.ReadExactly(span);
			long frameLength = DatUtils.ReadUInt24LittleEndian(span);
			
			// Reserved
			stream.Position += 1;

			// Start of video
			stream.ReadExactly(span);
			long startOfVideo = DatUtils.ReadUInt24LittleEndian(span);
			// The offset is relative to the position after its own field, plus one. Example: a
			// header at 0x1000 leaves the position at 0x100B, so an offset of 5 gives a start of
			// 0x100B+5+1 = 0x1011.
			long correctVideoStart = stream.Position + startOfVideo + 1;

			var frame = new CalreroParsedFrame()
			{
				StreamIndex = streamIdentifier,
				FrameLength = (uint)frameLength,
				FrameType = frameType,
				StartOfVideo = correctVideoStart,
				OriginalOffset = start,
			};

			result.Add(frame);

			// The next header is expected directly after the payload; EndOfVideo is never set
			// here.
			stream.Position = correctVideoStart + frameLength;
		}
		return result;
	}
}

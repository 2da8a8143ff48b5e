/*
 * Decodes one level-three chunk into frames in the constructor, so a ref struct holding the span
 * is enough. Entries are a 4-byte big-endian offset and, when that offset is non-zero, a 4-byte
 * size-and-type word. With more than one frame size, the width and height label every frame "WxH",
 * and zero for both marks them all as audio.
 */
using System.Buffers.Binary;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.EXEUI;

public ref struct FrameChunkMetadata
{
	private const int WidthLocation  = 520;
	private const int HeightLocation = 524;

	private readonly ReadOnlySpan<byte> _Data;

	private readonly int  _FrameDataInfoLength;
	private readonly int  _FrameSizeCount;
	private readonly bool _AudioOnly;

	public List<CalreroParsedFrame> ParsedFrames { get; }

	public int Width { get; }

	public int Height { get; }

	public FrameChunkMetadata(ReadOnlySpan<byte> data, int frameSizeCount)
	{
		_AudioOnly   = false;
		ParsedFrames = [];
		_Data        = data;
		_FrameSizeCount = frameSizeCount;

		// With a single size, the first 480 bytes hold entries and frames get an empty channel
		// name; otherwise, the last 48 bytes, which hold width and height in a full 536-byte
		// chunk, are excluded.
		if (_FrameSizeCount == 1)
		{
			Width = 0;
			Height = 0;
			_FrameDataInfoLength = 480;
		}
		else
		{
			Width  = BinaryPrimitives.ReadUInt16BigEndian(_Data.Slice(WidthLocation, 2));
			Height = BinaryPrimitives.ReadUInt16BigEndian(_Data.Slice(HeightLocation, 2));

			_FrameDataInfoLength = data.Length - 48;

			if (Width == 0 && Height == 0)
			{
				_AudioOnly = true;
			}
		}

		GetFrameData();
	}

	private readonly void GetFrameData()
	{
		var spanReader = new SpanReader(_Data);

		while (spanReader.Position < _FrameDataInfoLength)
		{
			// A zero offset consumes only these 4 bytes, so the next entry is read from the
			// following 4.
			var originalPosition = BinaryPrimitives.ReadUInt32BigEndian(spanReader.Read(4));

			if (originalPosition > 0)
			{
				var sizeAndType     = BinaryPrimitives.ReadUInt32BigEndian(spanReader.Read(4));
				// Size is the word shifted right by 3, and bit value 4 marks a reference frame;
				// for example, 0x00001F44 gives size 1000 and Reference.
				var sizeOfFrame     = (long)sizeAndType >> 3;
				var frameTypeVal    = (int)(sizeAndType & 4);
				var frameType       = _AudioOnly ? CalreroParsedFrame.FrameTypes.Audio : GetFrameType(frameTypeVal);
				var parsedFrameData = new CalreroParsedFrame
				                      {
					                      OriginalOffset = originalPosition,
					                      FrameType      = frameType,
					                      FrameLength    = (uint?)sizeOfFrame,
					                      ChannelName    = _FrameSizeCount < 2 ? string.Empty : $"{Width}x{Height}",
				                      };

				ParsedFrames.Add(parsedFrameData);
			}
		}
	}

	private static CalreroParsedFrame.FrameTypes GetFrameType(int frameTypeVal)
		=> frameTypeVal == 4
			   ? CalreroParsedFrame.FrameTypes.Reference
			   : CalreroParsedFrame.FrameTypes.NonReference;
}

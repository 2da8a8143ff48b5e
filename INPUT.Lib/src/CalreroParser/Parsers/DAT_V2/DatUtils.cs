/*
 * Builds a lookup from three-byte indicators to frame types once, in the static constructor, and
 * supplies helpers for reading three-byte values.
 */
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.DAT_V2;

internal static class DatUtils
{
    private static readonly Dictionary<int, CalreroParsedFrame.FrameTypes> _FrameIndicatorTypes;
	public static IReadOnlyDictionary<int, CalreroParsedFrame.FrameTypes> FrameIndicatorTypes => _FrameIndicatorTypes;

	/// <summary>
	/// Packs the first three bytes big-endian: 01 02 03 becomes 0x010203 (66051).
	/// </summary>
	public static int ToKey(ReadOnlySpan<byte> span)
	{
		return span[0] << 16 | span[1] << 8 | span[2];
	}

	/// <summary>
	/// Packs the first three bytes little-endian: 01 02 03 becomes 0x030201 (197121), with a
	/// maximum of 16,777,215.
	/// </summary>
	public static long ReadUInt24LittleEndian(ReadOnlySpan<byte> span)
    {
        return span[0] | span[1] << 8 | span[2] << 16;
    }

    /// <summary>
    /// Entries are written in the order I, P, audio, so if two indicators shared a key the later
    /// one would win.
    /// </summary>
    static DatUtils()
    {
		var result = new Dictionary<int, CalreroParsedFrame.FrameTypes>();

		var iFrame = ToKey(DatByteIndicators.IFrameIndicator.Span);
		result[iFrame] = CalreroParsedFrame.FrameTypes.Reference;
		
		var pFrame = ToKey(DatByteIndicators.PFrameIndicator.Span);
		result[pFrame] = CalreroParsedFrame.FrameTypes.NonReference;

		var audioFrame = ToKey(DatByteIndicators.AudioFrameIndicator.Span);
		result[audioFrame] = CalreroParsedFrame.FrameTypes.Audio;

		_FrameIndicatorTypes = result;
	}
}

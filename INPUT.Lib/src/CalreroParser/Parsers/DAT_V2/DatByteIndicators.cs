/*
 * Exposes fixed byte sequences as read-only memory, named for I-frame, P-frame and audio frame
 * markers, two index markers and a version-2 identifier; each array is built once and every
 * property read returns a view of that same array.
 */
namespace INPUT.Lib.CalreroParser.Parsers.DAT_V2;

internal static class DatByteIndicators
{
    public static ReadOnlyMemory<byte> IFrameIndicator { get; } = new byte[] { 50, 100, 99 };
    public static ReadOnlyMemory<byte> PFrameIndicator { get; } = new byte[] { 51, 100, 99 };
    public static ReadOnlyMemory<byte> AudioFrameIndicator { get; } = new byte[] { 52, 100, 99 };
    public static ReadOnlyMemory<byte> IndexIndicator { get; } = new byte[] { 5, 0, 0, 0, 3, 0, 0, 0 };
    public static ReadOnlyMemory<byte> IndexIndicator2 { get; } = new byte[] { 7, 0, 0, 0, 1, 0, 0, 0 };
    public static ReadOnlyMemory<byte> IdentifierV2 { get; } = new byte[] { 120, 50, 100, 98 };
}

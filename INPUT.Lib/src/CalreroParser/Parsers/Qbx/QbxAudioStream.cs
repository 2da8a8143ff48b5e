using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance.Helpers;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

internal class QbxAudioStream : QbxStreamBase
{
    /// <summary>
    /// Holds the 8-byte header value; only its last 7 bytes are returned.
    /// </summary>
    private Memory<byte> HeaderData   { get; } = new byte[8];
    private ulong        _HeaderValue = new AacHeader(0).Value;

    protected override CalreroParsedSegmentType SegmentType => CalreroParsedSegmentType.Audio;

    protected override IEnumerable<ReadOnlyMemory<byte>> Carve(BigEndianReader reader, QBox box)
    {
        if (box.PayloadType != QBoxPayloadType.Frame)
            yield break;
        
        var stream = reader.BaseStream;
        // Sixteen unexplained bytes follow the box header before the audio payload.
        stream.Position = box.DataStart + 16; // Skip to where the data should be, not sure what these 16 bytes are lol.

        // 1 Byte slipped into the header stream because our length exceeds u16.max.
        var length = (box.Offset + box.Length) - stream.Position;
        yield return Header(HeaderData, ref _HeaderValue, length);
        
        foreach (var slice in stream.ReadSlice(stream.Position, length)) yield return slice;
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ReadOnlyMemory<byte> Header(Memory<byte> header, ref ulong value, long length)
    {
        // Sets 13 bits starting at bit 13 to the payload length plus 7, the size of the emitted
        // header.
        BitHelper.SetRange(ref value, 13, 13, (ulong)length  + 7);
        // Part of buffer is less than a byte.
        BinaryPrimitives.WriteUInt64BigEndian(header.Span, value);

        // Drops the top byte so the 7 bytes written form the emitted header; the returned slice
        // shares one buffer, reused on every call.
        var slice = header.Slice(1);
        return slice;
    }
}

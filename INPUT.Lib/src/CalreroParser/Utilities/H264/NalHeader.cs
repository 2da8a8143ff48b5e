/*
 * Models the one-byte H.264 NAL unit header. It splits the byte into the forbidden bit (bit 7),
 * nal_ref_idc (bits 6-5) and the unit type (bits 4-0). Constructors take the raw byte, a span
 * ending in that byte, or just a type. Offset stays -1 unless it is set with init.
 */
using CommunityToolkit.HighPerformance.Helpers;

namespace INPUT.Lib.CalreroParser.Utilities.H264;


public readonly record struct NalHeader(
    bool Forbidden,
    byte NalRefIdc,
    NalUnitType Type)
{
    /// <summary>Bits 4-0 of the header byte: the NAL unit type.</summary>
    public const int TypeMask = 0x1F;

    public static ReadOnlyMemory<byte> Indicator { get; } =
        new byte[]
        {
            0x00,
            0x00,
            0x01,
        };

    /// <summary>
    /// Only the last byte is decoded, so a span such as 00 00 01 65 yields header byte 0x65. That
    /// gives forbidden false, NalRefIdc 3 and type 5.
    /// </summary>
    public NalHeader(ReadOnlySpan<byte> metadataBytes) : this(metadataBytes[^1])
    {
    }

    public NalHeader(NalUnitType type) : this(false, 0, type)
    {
    }

    public NalHeader(byte nalUnit) : this(
        BitHelper.HasFlag(nalUnit, 7),
        (byte)BitHelper.ExtractRange(nalUnit, 5, 2),
        (NalUnitType)(int)BitHelper.ExtractRange(nalUnit, 0, 5))
    {
    }

    public bool IsValid => !Forbidden && Type is >= NalUnitType.CodedSliceNonIdr and <= NalUnitType.Ignore;

    public long Offset { get; init; } = -1;
}

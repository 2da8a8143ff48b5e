using System.Collections.Concurrent;
using CommunityToolkit.HighPerformance.Helpers;

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>
///     Represents a NAL unit header.
///     This type exists for clarity - using <see cref="ReadOnlyMemory{T}" /> clutters the code and actually made debugging
///     tough.
/// </summary>
internal readonly record struct HevcHeader{

    /// <summary>
    ///     This bit is set 0.
    /// </summary>
    public bool Forbidden{ get; init; }

    public HevcNalUnitType Type{ get; init; }

    public bool IsValid{
        get{
            // The forbidden bit must be zero for a usable unit.
            if (Forbidden)
                return false;

            // Accepts only the listed type ranges; any other value, including the gaps between
            // ranges, is treated as invalid.
            return Type switch{
                >= HevcNalUnitType.CodedSliceTrailN and <= HevcNalUnitType.CodedSliceTfd => true,
                >= HevcNalUnitType.CodedSliceBla and <= HevcNalUnitType.CodedSliceCra => true,
                >= HevcNalUnitType.Vps and <= HevcNalUnitType.SeiSuffix => true,
                _ => false
            };
        }
    }

    /// <summary>
    /// One cached two-byte header per type, shared across all instances and threads.
    /// </summary>
    private static ConcurrentDictionary<HevcNalUnitType, ReadOnlyMemory<byte>> NalHeaders{ get; } = new();

    /// <summary>
    ///     A unique 3-byte start code <see cref="byte" /> sequence - <b>[0, 0, 1]</b>.
    ///     Will be replaced with a unique 4-byte code "[0, 0, 0, 1]" by <see href="FFMpEg">FFMpEg</see> at final encoding.
    /// </summary>
    public static ReadOnlyMemory<byte> StartCode{ get; } = new byte[]{ 0, 0, 1 };

    /// <summary>
    /// Reads only the first byte: bit 7 is the forbidden flag and the upper bits after shifting
    /// right by one give the type.
    /// </summary>
    public HevcHeader(ReadOnlySpan<byte> metadataBytes){
        Forbidden = BitHelper.HasFlag(metadataBytes[0], 7);
        Type = (HevcNalUnitType)(metadataBytes[0] >> 1);
    }

    /// <summary>
    ///     Fetches the header bytes for the given <see cref="HevcNalUnitType" />
    /// </summary>
    /// <param name="type">The NAL unit type.</param>
    public static ReadOnlyMemory<byte> ToHeader(HevcNalUnitType type){
        // First byte is the type shifted left by one; the second is 0x01. For example, type 32
        // gives 0x40, 0x01.
        return NalHeaders.GetOrAdd(type, t => new byte[]{ (byte)((int)t << 1), 0x01 });
    }

}

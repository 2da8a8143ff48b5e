namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>
///     Specifies the format of Fragmentation Unit if applicable. This can be different from the parent UnitType
///     for aggregation packet, in which case Unit type will be <see cref="HevcNalUnitType.AP_NUT" />.
///     <para>Only applicable for Fragmentation Unit.</para>
/// </summary>
internal readonly record struct FragmentationUnit{

    public HevcNalUnitType UnitType{ get; init; }
    public HevcNalUnitType NalType{ get; init; }

    public PacketType PacketType{ get; init; } = PacketType.Unknown;

    /// <param name="metadataBytes"></param>
    public FragmentationUnit(ReadOnlySpan<byte> metadataBytes){
        // Outer unit type comes from the payload header's first byte.
        UnitType = (HevcNalUnitType)(metadataBytes[0] >> 1);
        // The third byte is the fragment header: the low six bits give the carried unit type and
        // the top two bits the packet type.
        NalType = (HevcNalUnitType)(metadataBytes[2] & 0x3F);
        PacketType = (PacketType)((metadataBytes[2] & 0xC0) >> 6);
    }
}

/*
 * Decodes the fields it uses from a 74-byte little-endian index header. Bytes 25–32, 38–39 and
 * 42–73 are not read. Parse has no length check, so a span shorter than 42 bytes throws while
 * slicing or reading.
 */
using System.Buffers.Binary;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Length;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public readonly record struct IdxFileInfo
{
    [Complex<OleDate>]
    public required DateTime StartTime { get; init; }

    [Complex<OleDate>]
    public required DateTime EndTime { get; init; }

    public required AirshipEncoding VideoEncoding { get; init; }
    [Unit(UnitType.Bytes)]
    public required uint FrameInfoCount { get; init; }
    [Unit(UnitType.Bytes)]
    public required uint BlockInfoCount { get; init; }
    [Unit(UnitType.Bytes)]
    public required uint FileSize { get; init; }   // offset 33, 4 bytes
    public required AirshipEncoding AudioEncoding { get; init; }

    [Unit(UnitType.Minutes)]
    public required TimeSpan TimeZoneOffset { get; init; }  // 2 bytes

    public const int DataSize = 74;

    /// <summary>
    /// StartTime comes from bytes 0–7 and EndTime from 8–15, both as OLE dates. VideoEncoding is
    /// byte 16 and the two counts are bytes 17–20 and 21–24. AudioEncoding is byte 37, cast without
    /// a range check.
    /// </summary>
    public static IdxFileInfo Parse(ReadOnlySpan<byte> bytes)
    {
        return new IdxFileInfo
        {
            StartTime = Dates.OleAutomation(bytes),
            EndTime = Dates.OleAutomation(bytes[8..]),
            VideoEncoding = (AirshipEncoding)bytes[16],
            FrameInfoCount = BinaryPrimitives.ReadUInt32LittleEndian(bytes[17..]),
            BlockInfoCount = BinaryPrimitives.ReadUInt32LittleEndian(bytes[21..]),
            FileSize = BinaryPrimitives.ReadUInt32LittleEndian(bytes[33..]),
            AudioEncoding = (AirshipEncoding)bytes[37],
            TimeZoneOffset = TimeSpan.FromMinutes(BinaryPrimitives.ReadUInt16LittleEndian(bytes[40..]))
        };
    }
}

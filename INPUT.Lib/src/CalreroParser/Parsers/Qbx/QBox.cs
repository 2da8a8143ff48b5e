/*
 * Holds one QBox's absolute offset and total length, plus channel, segment type, payload type and
 * PTS values that callers set with init.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Qbx;

internal readonly record struct QBox(long Offset, long Length)
{
    public long                Offset          { get; init; } = Offset;
    public long                Length          { get; init; } = Length;
    public long                DataStart       => Offset          + 8;
    /// <summary>
    /// The payload excludes the 8-byte box header: Offset 100 and Length 40 give DataStart 108 and
    /// DataLength 32.
    /// </summary>
    public long                DataLength      => Offset + Length - DataStart;
    public ushort              Channel         { get; init; } = 0;
    public CalreroParsedSegmentType  StreamType      { get; init; } = CalreroParsedSegmentType.None;
    public QBoxPayloadType     PayloadType     { get; init; } = QBoxPayloadType.Unknown;
    public uint                Pts             { get; init; } = 0;
}

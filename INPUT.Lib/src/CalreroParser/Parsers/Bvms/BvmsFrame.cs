/*
 * Holds one parsed index entry: its group id, byte range and timestamp.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Bvms;

public readonly record struct BvmsFrame
{
    public long XFile { get; init; }

    public long Length { get; init; }

    public long Offset { get; init; }

    public DateTime Timestamp { get; init; }
}

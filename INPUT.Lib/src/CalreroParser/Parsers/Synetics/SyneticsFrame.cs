/*
 * Locates one Synetics frame by id, byte offset and length, with an optional timestamp.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Synetics;

public record struct SyneticsFrame(int Id, int Offset, int Length)
{
    public DateTime? Timestamp { get; init; } = null;
}

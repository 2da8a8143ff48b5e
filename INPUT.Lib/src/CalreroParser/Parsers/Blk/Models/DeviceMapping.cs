/*
 * Pairs two optional device strings as an immutable, value-compared record.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

public record DeviceMapping
{
    public string? DeviceA { get; init; }

    public string? DeviceB { get; init; }
}

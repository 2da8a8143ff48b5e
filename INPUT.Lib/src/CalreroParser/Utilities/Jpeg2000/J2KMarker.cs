/*
 * Records a JPEG 2000 marker's type, its start offset and its byte length.
 */
namespace INPUT.Lib.CalreroParser.Utilities.Jpeg2000;

public record struct J2KMarker(J2KMarkerType Type, long Offset)
{
    public long Length { get; init; } = 0;
}

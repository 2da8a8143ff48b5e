/*
 * Longitude reference letters; by declaration order, E is 0 and W is 1.
 */
namespace INPUT.Lib.Cellebrite.Enumerations;

internal enum GpsLongitudeRef
{
    E,
    W,
}

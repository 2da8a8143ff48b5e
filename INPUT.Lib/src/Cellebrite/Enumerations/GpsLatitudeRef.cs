/*
 * Latitude reference letters; by declaration order, N is 0 and S is 1.
 */
namespace INPUT.Lib.Cellebrite.Enumerations;

internal enum GpsLatitudeRef
{
    N,
    S,
}

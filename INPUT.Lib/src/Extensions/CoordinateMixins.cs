/*
 * Formats a CoordinateSharp coordinate's latitude or longitude as comma-separated degrees, minutes
 * and seconds, and returns an empty string for a null coordinate.
 */
using CoordinateSharp;

namespace INPUT.Lib.Extensions;

internal static class CoordinateMixins
{
    public static string GetLatitudeDMS(this Coordinate coordinate)
    {
        if (coordinate is null)
        {
            return string.Empty;
        }

        // For example, degrees 12, minutes 30 and seconds 15 give "12,30,15". No hemisphere letter
        // is written.
        return $"{coordinate.Latitude.Degrees},{coordinate.Latitude.Minutes},{coordinate.Latitude.Seconds}";
    }

    public static string GetLongitudeDMS(this Coordinate coordinate)
    {
        if (coordinate is null)
        {
            return string.Empty;
        }

        return $"{coordinate.Longitude.Degrees},{coordinate.Longitude.Minutes},{coordinate.Longitude.Seconds}";
    }
}

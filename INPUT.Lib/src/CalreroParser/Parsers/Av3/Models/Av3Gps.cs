/*
 * Turns an XML GPS element into a coordinate pair with a timestamp. Each coordinate is written as
 * a number, a hyphen and a compass letter, and the result is null unless both coordinates parse.
 */
using System.Globalization;
using System.Xml.Linq;

using INPUT.Lib.Models;

namespace INPUT.Lib.CalreroParser.Parsers.Av3.Models;

internal record struct Av3Gps(double Latitude, double Longitude, DateTime Timestamp)
{
    public static implicit operator Av3Gps?(XElement element)
    {
        var latitude = AsDouble(element.Element("Latitude")?.Value);
        var longitude = AsDouble(element.Element("Longitude")?.Value);
        // A missing or unparsable GPS_TS does not reject the fix; the timestamp keeps DateTime's
        // default value.
        DateTime.TryParse(element.Element("GPS_TS")?.Value,
            CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal, out var timestamp);

        return latitude is { } lat && longitude is { } lon
            ? new Av3Gps(lat, lon, timestamp)
            : null;
    }

    private static double? AsDouble(string direction)
    {
        if (string.IsNullOrWhiteSpace(direction))
        {
            return null;
        }

        // For example, "12.5-S" splits into "12.5" and "S" and gives -12.5, and "1,234.5-E" gives
        // 1234.5; a leading minus sign makes three parts and returns null.
        var parts = direction.Split('-');
        if (parts.Length != 2 || !double.TryParse(parts[0],
                NumberStyles.Float | NumberStyles.AllowThousands,
                CultureInfo.InvariantCulture, out var value))
        {
            return null;
        }

        // Southern and western letters negate the value, while any other letter throws rather than
        // returning null.
        return parts[1].ToUpperInvariant() switch
        {
            "N" or "E" => value,
            "S" or "W" => -value,
            _ => throw new InvalidOperationException("Invalid direction " + direction)
        };
    }
}

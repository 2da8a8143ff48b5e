/*
 * Holds an immutable latitude/longitude pair that Newtonsoft.Json builds through the two-argument
 * constructor.
 */
using System.Globalization;
using System.Text.Json;
using Newtonsoft.Json;

namespace INPUT.Lib.Models;

public record GpsLocation
{
    [JsonConstructor]
    public GpsLocation(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    [JsonProperty("Latitude")]
    public double Latitude { get; init; }

    [JsonProperty("Longitude")]
    public double Longitude { get; init; }

    public override string ToString()
    {
        // Uses the current culture, so where the decimal separator is a comma, 52.5 and 13.4 print
        // as "52,5, 13,4".
        return string.Format(CultureInfo.CurrentCulture, "{0}, {1}", Latitude, Longitude);
    }
}

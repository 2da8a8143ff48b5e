using CoordinateSharp;
using INPUT.Lib.Models;

namespace INPUT.Lib.Cellebrite;

/// <summary>The location written into a tagged file's GPS metadata.</summary>
internal class GPSData(GpsLocation location)
{
    public Coordinate Coordinates { get; } = new(location.Latitude, location.Longitude);
}

// Stand-in for the CoordinateSharp package (not served here): only the members INPUT.Lib uses.
namespace CoordinateSharp;

/// <summary>Hemisphere of a coordinate part.</summary>
public enum CoordinatesPosition
{
    N,
    E,
    S,
    W,
}

/// <summary>A latitude and a longitude, each split into degrees, minutes and seconds.</summary>
public class Coordinate(double latitude, double longitude)
{
    public CoordinatePart Latitude { get; } = new(latitude, true);

    public CoordinatePart Longitude { get; } = new(longitude, false);
}

/// <summary>One signed angle as whole degrees, whole minutes, seconds and a hemisphere letter.</summary>
public class CoordinatePart
{
    public CoordinatePart(double value, bool isLatitude)
    {
        var abs = Math.Abs(value);
        Degrees = (int)abs;
        Minutes = (int)((abs - Degrees) * 60);
        Seconds = Math.Round((abs - Degrees - Minutes / 60d) * 3600, 3);
        Position = isLatitude
            ? value < 0 ? CoordinatesPosition.S : CoordinatesPosition.N
            : value < 0 ? CoordinatesPosition.W : CoordinatesPosition.E;
    }

    public int Degrees { get; }

    public int Minutes { get; }

    public double Seconds { get; }

    public CoordinatesPosition Position { get; }
}

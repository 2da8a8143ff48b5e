namespace INPUT.ViewModels.Mapping;

using INPUT.Lib.Models;

/// <summary>
/// Immutable representation of a GPS location on a map
/// </summary>
public record MapGps(GpsLocation Location)
{
  /// <summary>
  /// Scale is not part of the positional record, so it is set after the primary constructor runs.
  /// </summary>
  public MapGps(GpsLocation gps, double scale)
    : this(gps)
  {
    Scale = scale;
  }

  public MapGps(double latitude, double longitude, double scale)
    : this(new GpsLocation(latitude, longitude), scale) { }

  /// <summary>
  /// Latitude and Longitude are read from Location, so with expressions that replace Location
  /// change both.
  /// </summary>
  public double Latitude => Location.Latitude;

  public double Longitude => Location.Longitude;

  public double Scale { get; init; }

  public int VideoCount { get; init; }

  public int AudioCount { get; init; }

  public string? Title { get; init; }

  public string? Description { get; init; }

  // Indicate whether this GPS Location is currently selected
  public bool IsSelected { get; init; }
}

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI.Controls;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

namespace INPUT.Views.Mapping.ProjectMap
{
    /// <summary>
    /// Extensions and other helper logic for the map project docking window.
    /// </summary>
    internal static class MapHelpers
    {
        /// <summary>
        /// Converts a clicked screen point to WGS 84 latitude/longitude, or null when the point is
        /// off the map or projection fails.
        /// </summary>
        public static GpsLocation? ScreenToGpsLocation(this MapView mapView, Point screenPoint)
        {
            if (mapView.ScreenToLocation(screenPoint) is { } sketchedLocation
                && GeometryEngine.Project(sketchedLocation, SpatialReferences.Wgs84) is MapPoint latLonLocation)
            {
                // GpsLocation takes latitude first, so Y comes before X.
                return new GpsLocation(latLonLocation.Y, latLonLocation.X);
            }

            return null;
        }
    }

    /// <summary>
    /// Represents a basic record of data necessary to read or write the Map Project type
    /// viewpoint.
    /// </summary>
    public record MapViewpointData(double Latitude, double Longitude, double Scale)
    {
        /// <summary>
        /// Holds the projected WGS 84 point; reverse geocoding returns an empty list while this is
        /// null.
        /// </summary>
        public MapPoint? MapPoint { get; set; }

        /// <summary>
        /// Reads the viewpoint data from the given <paramref name="mapView"/>.
        /// </summary>
        public static MapViewpointData? Read([DisallowNull] MapView mapView)
        {
            if (mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale) is var viewpoint
                and { TargetScale: var scale, TargetGeometry: MapPoint mapPoint })
            {
                // Only points not already in the WGS 84 instance are projected, so Latitude and
                // Longitude always read degrees.
                if (!ReferenceEquals(mapPoint.SpatialReference, SpatialReferences.Wgs84))
                {
                    mapPoint = (MapPoint)GeometryEngine.Project(mapPoint, SpatialReferences.Wgs84);
                }

                // Scale is the view's target scale, kept alongside the centre so the viewpoint can
                // be restored.
                return new MapViewpointData(mapPoint.Y, mapPoint.X, scale) { MapPoint = mapPoint };
            }

            return null;
        }

        /// <summary>
        /// Retrieves the geocoded addresses for the location in this
        /// <see cref="MapViewpointData"/> record.
        /// </summary>
        public async Task<IReadOnlyList<GeocodeResult?>> ReverseGeocodeAsync()
        {
            if (this.MapPoint is not null)
            {
                using LocatorTask locatorTask = new(new("https://geocode-api.arcgis.com/arcgis/rest/services/World/GeocodeServer"));

                return await locatorTask.ReverseGeocodeAsync(this.MapPoint);
            }

            // An empty list, not null, signals that no location was available to geocode.
            return [];
        }
    }

    /// <summary>
    /// Message to select the specified frame.
    /// </summary>
    public record SelectProjectMapFrameMessage(Frame Frame);
}

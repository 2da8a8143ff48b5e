/*
 * Extension members on MapGps that build an Esri viewpoint from its latitude, longitude and scale,
 * and derive a WGS84 map point from that viewpoint's target geometry.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using INPUT.ViewModels.Mapping;

namespace INPUT.Views.Mapping;

internal static class MapGpsExtensions
{
    extension(MapGps gps)
    {
        public Viewpoint GetViewpoint()
        {
            return new Viewpoint(gps.Latitude, gps.Longitude, gps.Scale);
        }

        /// <summary>
        /// Converts a MapGps to a MapPoint.
        /// </summary>
        public MapPoint? GetMapPoint()
        {
            var pt = GeometryEngine.Project(gps.GetViewpoint().TargetGeometry, SpatialReferences.Wgs84);
            // The result is null when the projected geometry is not a point.
            return pt as MapPoint;
        }
    }   
}

// Stand-in for Esri ArcGIS Runtime's WPF MapView (Esri.ArcGISRuntime.WPF, not served here): only the members the
// app uses. The view keeps its viewpoint (Web Mercator centre and scale) and maps screen points to map points with
// it; it draws no basemap tiles. Graphics are hit-tested by their point locations.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.Mapping")]

namespace Esri.ArcGISRuntime.UI
{
    public class SelectionProperties
    {
        public SelectionProperties()
        {
        }

        public SelectionProperties(System.Drawing.Color color) => Color = color;

        public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Cyan;
    }
}

namespace Esri.ArcGISRuntime.UI.Controls
{
    public class GeoViewInputEventArgs : EventArgs
    {
        public GeoViewInputEventArgs(Point position, MapPoint? location)
        {
            Position = position;
            Location = location;
        }

        public Point Position { get; }
        public MapPoint? Location { get; }
        public bool Handled { get; set; }
    }

    public class MapView : Control
    {
        /// <summary>Size of one screen unit (1/96 inch) in metres at scale 1.</summary>
        private const double MetresPerDip = 0.0254 / 96;

        public static readonly DependencyProperty MapProperty = DependencyProperty.Register(
            nameof(Map), typeof(Map), typeof(MapView), new PropertyMetadata(null, (d, e) =>
            {
                if (e.NewValue is Map { InitialViewpoint: { } vp }) _ = ((MapView)d).SetViewpointAsync(vp);
            }));

        private MapPoint _Center = new(0, 0, SpatialReferences.WebMercator);
        private CalloutDefinition? _Callout;

        public Map? Map
        {
            get => (Map?)GetValue(MapProperty);
            set => SetValue(MapProperty, value);
        }

        public GraphicsOverlayCollection GraphicsOverlays { get; set; } = new();

        public SelectionProperties SelectionProperties { get; set; } = new();

        public double MapScale { get; private set; } = 1e8;

        public DrawStatus DrawStatus { get; private set; } = DrawStatus.Completed;

        public bool IsCalloutVisible => _Callout != null;

        public event EventHandler? NavigationCompleted;

        public event EventHandler<GeoViewInputEventArgs>? GeoViewTapped;

        public event EventHandler<GeoViewInputEventArgs>? GeoViewDoubleTapped;

        public Task<bool> SetViewpointAsync(Viewpoint viewpoint) => SetViewpointAsync(viewpoint, TimeSpan.Zero);

        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration)
        {
            var target = (MapPoint)GeometryEngine.Project(viewpoint.TargetGeometry is MapPoint p ? p : viewpoint.TargetGeometry.Extent.GetCenter(), SpatialReferences.WebMercator);
            _Center = target;
            if (!double.IsNaN(viewpoint.TargetScale)) MapScale = viewpoint.TargetScale;
            else if (viewpoint.TargetGeometry is not MapPoint) FitExtent(viewpoint.TargetGeometry.Extent, 0);
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(true);
        }

        public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry, double padding = 0)
        {
            FitExtent(boundingGeometry.Extent, padding);
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(true);
        }

        public Viewpoint? GetCurrentViewpoint(ViewpointType viewpointType) => viewpointType switch
        {
            ViewpointType.CenterAndScale => new Viewpoint(_Center, MapScale),
            _ => new Viewpoint(VisibleExtent())
        };

        public MapPoint? ScreenToLocation(Point screenPoint)
        {
            if (ActualWidth <= 0 || ActualHeight <= 0) return null;
            var res = MapScale * MetresPerDip;
            return new MapPoint(_Center.X + (screenPoint.X - ActualWidth / 2) * res, _Center.Y - (screenPoint.Y - ActualHeight / 2) * res, SpatialReferences.WebMercator);
        }

        public Point LocationToScreen(MapPoint location)
        {
            var p = (MapPoint)GeometryEngine.Project(location, SpatialReferences.WebMercator);
            var res = MapScale * MetresPerDip;
            return new Point(ActualWidth / 2 + (p.X - _Center.X) / res, ActualHeight / 2 - (p.Y - _Center.Y) / res);
        }

        public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults = 1)
        {
            var hits = graphicsOverlay.Graphics
                .Where(g => g.IsVisible && g.Geometry is MapPoint)
                .Select(g => (g, d: (LocationToScreen((MapPoint)g.Geometry!) - screenPoint).Length))
                .Where(x => x.d <= tolerance + SymbolRadius(x.g))
                .OrderBy(x => x.d)
                .Select(x => x.g);
            if (maximumResults > 0) hits = hits.Take((int)maximumResults);
            return Task.FromResult(new IdentifyGraphicsOverlayResult(graphicsOverlay, hits.ToList()));
        }

        public Task<RuntimeImage> ExportImageAsync()
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)ActualWidth), Math.Max(1, (int)ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var ms = new MemoryStream();
            encoder.Save(ms);
            return Task.FromResult(new RuntimeImage(ms.ToArray()));
        }

        public void ShowCalloutAt(MapPoint location, CalloutDefinition definition) => _Callout = definition;

        public void DismissCallout() => _Callout = null;

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var position = e.GetPosition(this);
            var args = new GeoViewInputEventArgs(position, ScreenToLocation(position));
            (e.ClickCount > 1 ? GeoViewDoubleTapped : GeoViewTapped)?.Invoke(this, args);
            e.Handled |= args.Handled;
        }

        private static double SymbolRadius(Graphic g) => g.Symbol is Symbology.PictureMarkerSymbol s ? Math.Max(s.Width, s.Height) / 2 : 0;

        private Envelope VisibleExtent()
        {
            var res = MapScale * MetresPerDip;
            return new Envelope(_Center, ActualWidth * res, ActualHeight * res);
        }

        private void FitExtent(Envelope extent, double padding)
        {
            var e = (Envelope)GeometryEngine.Project(extent, SpatialReferences.WebMercator);
            _Center = e.GetCenter();
            var w = Math.Max(1, ActualWidth - 2 * padding);
            var h = Math.Max(1, ActualHeight - 2 * padding);
            var scale = Math.Max(e.Width / w, e.Height / h) / MetresPerDip;
            if (scale > 0) MapScale = scale;
        }
    }
}

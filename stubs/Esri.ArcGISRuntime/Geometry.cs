// Stand-in for Esri ArcGIS Runtime's geometry, mapping, symbology and geocoding (not served here): only the types
// and members the app uses. Geometry supports WGS84 and Web Mercator with exact projection between them; the
// locator calls the ArcGIS REST geocoding service named by its URI.
using System.Net.Http;
using System.Text.Json;
using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime
{
    public static class ArcGISRuntimeEnvironment
    {
        public static string? ApiKey { get; set; }

        public static string? LicenseKey { get; private set; }

        public static void SetLicense(string licenseKey) => LicenseKey = licenseKey;
    }
}

namespace Esri.ArcGISRuntime.Geometry
{
    public sealed class SpatialReference
    {
        public SpatialReference(int wkid) => Wkid = wkid;

        public int Wkid { get; }

        public override bool Equals(object? obj) => obj is SpatialReference sr && sr.Wkid == Wkid;

        public override int GetHashCode() => Wkid;
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84 { get; } = new(4326);

        public static SpatialReference WebMercator { get; } = new(3857);
    }

    public abstract class Geometry
    {
        protected Geometry(SpatialReference? spatialReference) => SpatialReference = spatialReference;

        public SpatialReference? SpatialReference { get; }

        public abstract Envelope Extent { get; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint(double x, double y, SpatialReference? spatialReference = null) : base(spatialReference)
        {
            X = x;
            Y = y;
        }

        public MapPoint(double x, double y, double z, SpatialReference? spatialReference = null) : this(x, y, spatialReference) => Z = z;

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public override Envelope Extent => new(X, Y, X, Y, SpatialReference);
    }

    public class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference? spatialReference = null) : base(spatialReference)
        {
            XMin = Math.Min(xMin, xMax);
            YMin = Math.Min(yMin, yMax);
            XMax = Math.Max(xMin, xMax);
            YMax = Math.Max(yMin, yMax);
        }

        public Envelope(MapPoint center, double width, double height)
            : this(center.X - width / 2, center.Y - height / 2, center.X + width / 2, center.Y + height / 2, center.SpatialReference)
        {
        }

        public double XMin { get; }
        public double YMin { get; }
        public double XMax { get; }
        public double YMax { get; }
        public double Width => XMax - XMin;
        public double Height => YMax - YMin;
        public MapPoint GetCenter() => new((XMin + XMax) / 2, (YMin + YMax) / 2, SpatialReference);

        public override Envelope Extent => this;
    }

    public class EnvelopeBuilder
    {
        private double _XMin, _YMin, _XMax, _YMax;

        public EnvelopeBuilder(MapPoint center, double width, double height)
        {
            SpatialReference = center.SpatialReference;
            _XMin = center.X - width / 2;
            _XMax = center.X + width / 2;
            _YMin = center.Y - height / 2;
            _YMax = center.Y + height / 2;
        }

        public SpatialReference? SpatialReference { get; }

        public MapPoint Center => new((_XMin + _XMax) / 2, (_YMin + _YMax) / 2, SpatialReference);

        public void UnionOf(MapPoint point)
        {
            var p = SpatialReference != null && point.SpatialReference != null && !Equals(point.SpatialReference, SpatialReference)
                ? (MapPoint)GeometryEngine.Project(point, SpatialReference)
                : point;
            _XMin = Math.Min(_XMin, p.X);
            _YMin = Math.Min(_YMin, p.Y);
            _XMax = Math.Max(_XMax, p.X);
            _YMax = Math.Max(_YMax, p.Y);
        }

        public void UnionOf(Envelope envelope)
        {
            UnionOf(new MapPoint(envelope.XMin, envelope.YMin, envelope.SpatialReference));
            UnionOf(new MapPoint(envelope.XMax, envelope.YMax, envelope.SpatialReference));
        }

        public Envelope ToGeometry() => new(_XMin, _YMin, _XMax, _YMax, SpatialReference);
    }

    public static class GeometryEngine
    {
        private const double EarthRadius = 6378137d;

        /// <summary>Projects between WGS84 (4326) and Web Mercator (3857); other pairs are returned unchanged.</summary>
        public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
        {
            var from = geometry.SpatialReference?.Wkid;
            var to = outputSpatialReference.Wkid;
            if (from == null || from == to) return geometry;
            return geometry switch
            {
                MapPoint p => ProjectPoint(p, from.Value, outputSpatialReference),
                Envelope e => Envelope2(ProjectPoint(new MapPoint(e.XMin, e.YMin, e.SpatialReference), from.Value, outputSpatialReference),
                    ProjectPoint(new MapPoint(e.XMax, e.YMax, e.SpatialReference), from.Value, outputSpatialReference)),
                _ => geometry
            };
        }

        private static Envelope Envelope2(MapPoint a, MapPoint b) => new(a.X, a.Y, b.X, b.Y, a.SpatialReference);

        private static MapPoint ProjectPoint(MapPoint p, int from, SpatialReference to)
        {
            if (from == 4326 && to.Wkid == 3857)
            {
                var lat = Math.Clamp(p.Y, -85.05112878, 85.05112878) * Math.PI / 180;
                return new MapPoint(EarthRadius * p.X * Math.PI / 180, EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + lat / 2)), p.Z, to);
            }

            if (from == 3857 && to.Wkid == 4326)
            {
                var lon = p.X / EarthRadius * 180 / Math.PI;
                var lat = (2 * Math.Atan(Math.Exp(p.Y / EarthRadius)) - Math.PI / 2) * 180 / Math.PI;
                return new MapPoint(lon, lat, p.Z, to);
            }

            return p;
        }
    }
}

namespace Esri.ArcGISRuntime.Data
{
    public interface GeoElement
    {
        Geometry.Geometry? Geometry { get; set; }
        IDictionary<string, object?> Attributes { get; }
    }
}

namespace Esri.ArcGISRuntime.Mapping
{
    public enum BasemapStyle
    {
        ArcGISImagery,
        ArcGISStreets,
        ArcGISTopographic,
        OSMStandard
    }

    public enum ViewpointType
    {
        CenterAndScale,
        BoundingGeometry
    }

    public class Viewpoint
    {
        public Viewpoint(double latitude, double longitude, double scale)
            : this(new MapPoint(longitude, latitude, SpatialReferences.Wgs84), scale)
        {
        }

        public Viewpoint(MapPoint center, double scale)
        {
            TargetGeometry = center;
            TargetScale = scale;
        }

        public Viewpoint(Geometry.Geometry targetExtent)
        {
            TargetGeometry = targetExtent;
            TargetScale = double.NaN;
        }

        public Geometry.Geometry TargetGeometry { get; }
        public double TargetScale { get; }
        public double Rotation { get; set; }
    }

    public class Map
    {
        public Map(BasemapStyle basemapStyle) => BasemapStyle = basemapStyle;

        public BasemapStyle BasemapStyle { get; }
        public Viewpoint? InitialViewpoint { get; set; }
        public SpatialReference SpatialReference => SpatialReferences.WebMercator;

        public LayerCollection OperationalLayers { get; } = new();

        public Map Clone() => new(BasemapStyle) { InitialViewpoint = InitialViewpoint };
    }

    public abstract class Layer
    {
    }

    public class LayerCollection : System.Collections.ObjectModel.ObservableCollection<Layer>
    {
    }
}

namespace Esri.ArcGISRuntime.UI
{
    public class RuntimeImage
    {
        private readonly byte[] _Buffer;

        public RuntimeImage(byte[] imageData)
        {
            _Buffer = imageData;
            var frame = System.Windows.Media.Imaging.BitmapFrame.Create(new MemoryStream(imageData));
            Width = frame.PixelWidth;
            Height = frame.PixelHeight;
        }

        public double Width { get; }
        public double Height { get; }

        public Task<Stream> GetEncodedBufferAsync() => Task.FromResult<Stream>(new MemoryStream(_Buffer, false));

        public Task<Stream> GetEncodedBufferAsync(System.Threading.CancellationToken cancellationToken) => GetEncodedBufferAsync();
    }

    public static class RuntimeImageExtensions
    {
        public static Task<ImageSource> ToImageSourceAsync(this RuntimeImage image)
        {
            var stream = image.GetEncodedBufferAsync().Result;
            return Task.FromResult<ImageSource>(System.Windows.Media.Imaging.BitmapFrame.Create(stream));
        }
    }

    public class Graphic : Data.GeoElement
    {
        public Graphic()
        {
        }

        public Graphic(Geometry.Geometry? geometry, Symbology.Symbol? symbol = null)
        {
            Geometry = geometry;
            Symbol = symbol;
        }

        public Graphic(Geometry.Geometry? geometry, IEnumerable<KeyValuePair<string, object?>> attributes, Symbology.Symbol? symbol)
            : this(geometry, symbol)
        {
            foreach (var a in attributes) Attributes[a.Key] = a.Value;
        }

        public Geometry.Geometry? Geometry { get; set; }
        public Symbology.Symbol? Symbol { get; set; }
        public IDictionary<string, object?> Attributes { get; } = new Dictionary<string, object?>();
        public bool IsVisible { get; set; } = true;
        public bool IsSelected { get; set; }
        public int ZIndex { get; set; }
        public GraphicsOverlay? GraphicsOverlay { get; internal set; }
    }

    public class GraphicCollection : System.Collections.ObjectModel.ObservableCollection<Graphic>
    {
        private readonly GraphicsOverlay _Owner;

        internal GraphicCollection(GraphicsOverlay owner) => _Owner = owner;

        protected override void InsertItem(int index, Graphic item)
        {
            item.GraphicsOverlay = _Owner;
            base.InsertItem(index, item);
        }
    }

    public class GraphicsOverlay
    {
        public GraphicsOverlay() => Graphics = new GraphicCollection(this);

        public string? Id { get; set; }
        public GraphicCollection Graphics { get; }
        public bool IsVisible { get; set; } = true;
    }

    public class GraphicsOverlayCollection : System.Collections.ObjectModel.ObservableCollection<GraphicsOverlay>
    {
    }

    public class IdentifyGraphicsOverlayResult
    {
        public IdentifyGraphicsOverlayResult(GraphicsOverlay overlay, IReadOnlyList<Graphic> graphics)
        {
            GraphicsOverlay = overlay;
            Graphics = graphics;
        }

        public GraphicsOverlay GraphicsOverlay { get; }
        public IReadOnlyList<Graphic> Graphics { get; }
        public IReadOnlyList<Data.GeoElement> GeoElements => Graphics;
    }

    public enum DrawStatus
    {
        InProgress,
        Completed
    }

    public class CalloutDefinition
    {
        public CalloutDefinition(string? text, string? detail = null)
        {
            Text = text;
            DetailText = detail;
        }

        public CalloutDefinition(Data.GeoElement geoElement) => Text = geoElement.Attributes.Values.FirstOrDefault()?.ToString();

        public string? Text { get; set; }
        public string? DetailText { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
    }
}

namespace Esri.ArcGISRuntime.Symbology
{
    public abstract class Symbol
    {
    }

    public abstract class MarkerSymbol : Symbol
    {
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double Angle { get; set; }
    }

    public class PictureMarkerSymbol : MarkerSymbol
    {
        public PictureMarkerSymbol(UI.RuntimeImage image)
        {
            Image = image;
            Width = image.Width;
            Height = image.Height;
        }

        public PictureMarkerSymbol(Uri uri) => Uri = uri;

        public UI.RuntimeImage? Image { get; }
        public Uri? Uri { get; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Opacity { get; set; } = 1;
    }
}

namespace Esri.ArcGISRuntime.Tasks.Geocoding
{
    public class SuggestResult
    {
        public SuggestResult(string label, string? magicKey, bool isCollection)
        {
            Label = label;
            MagicKey = magicKey;
            IsCollection = isCollection;
        }

        public string Label { get; }
        public string? MagicKey { get; }
        public bool IsCollection { get; }
    }

    public class GeocodeResult
    {
        public GeocodeResult(string label, MapPoint? displayLocation, Envelope? extent, double score)
        {
            Label = label;
            DisplayLocation = displayLocation;
            Extent = extent;
            Score = score;
        }

        public string Label { get; }
        public MapPoint? DisplayLocation { get; }
        public Envelope? Extent { get; }
        public double Score { get; }
    }

    /// <summary>A geocoding service reached through its REST endpoint (suggest and findAddressCandidates).</summary>
    public class LocatorTask : IDisposable
    {
        public void Dispose()
        {
        }

        private static readonly HttpClient _Http = new();

        public LocatorTask(Uri uri) => Uri = uri;

        public Uri Uri { get; }

        public static Task<LocatorTask> CreateAsync(Uri uri) => Task.FromResult(new LocatorTask(uri));

        public async Task<IReadOnlyList<SuggestResult>> SuggestAsync(string searchText)
        {
            using var doc = await QueryAsync("suggest", "text", searchText).ConfigureAwait(false);
            if (!doc.RootElement.TryGetProperty("suggestions", out var list)) return Array.Empty<SuggestResult>();
            return list.EnumerateArray().Select(s => new SuggestResult(
                s.GetProperty("text").GetString() ?? string.Empty,
                s.TryGetProperty("magicKey", out var k) ? k.GetString() : null,
                s.TryGetProperty("isCollection", out var c) && c.GetBoolean())).ToList();
        }

        public async Task<IReadOnlyList<GeocodeResult>> GeocodeAsync(string searchText)
        {
            using var doc = await QueryAsync("findAddressCandidates", "SingleLine", searchText, "&outSR=4326").ConfigureAwait(false);
            if (!doc.RootElement.TryGetProperty("candidates", out var list)) return Array.Empty<GeocodeResult>();
            return list.EnumerateArray().Select(c =>
            {
                var loc = c.GetProperty("location");
                var point = new MapPoint(loc.GetProperty("x").GetDouble(), loc.GetProperty("y").GetDouble(), SpatialReferences.Wgs84);
                Envelope? extent = c.TryGetProperty("extent", out var e)
                    ? new Envelope(e.GetProperty("xmin").GetDouble(), e.GetProperty("ymin").GetDouble(), e.GetProperty("xmax").GetDouble(), e.GetProperty("ymax").GetDouble(), SpatialReferences.Wgs84)
                    : null;
                return new GeocodeResult(c.GetProperty("address").GetString() ?? string.Empty, point, extent, c.TryGetProperty("score", out var s) ? s.GetDouble() : 0);
            }).ToList();
        }

        public async Task<IReadOnlyList<GeocodeResult>> ReverseGeocodeAsync(MapPoint location)
        {
            var p = (MapPoint)GeometryEngine.Project(location, SpatialReferences.Wgs84);
            using var doc = await QueryAsync("reverseGeocode", "location", FormattableString.Invariant($"{p.X},{p.Y}"), "&outSR=4326").ConfigureAwait(false);
            if (!doc.RootElement.TryGetProperty("address", out var address)) return Array.Empty<GeocodeResult>();
            var loc = doc.RootElement.GetProperty("location");
            var point = new MapPoint(loc.GetProperty("x").GetDouble(), loc.GetProperty("y").GetDouble(), SpatialReferences.Wgs84);
            var label = address.TryGetProperty("LongLabel", out var l) ? l.GetString() : address.TryGetProperty("Match_addr", out var m) ? m.GetString() : null;
            return new[] { new GeocodeResult(label ?? string.Empty, point, null, 100) };
        }

        private async Task<JsonDocument> QueryAsync(string operation, string parameter, string value, string extra = "")
        {
            var token = string.IsNullOrEmpty(ArcGISRuntimeEnvironment.ApiKey) ? string.Empty : "&token=" + Uri.EscapeDataString(ArcGISRuntimeEnvironment.ApiKey);
            var url = $"{Uri.ToString().TrimEnd('/')}/{operation}?f=json&{parameter}={Uri.EscapeDataString(value)}{extra}{token}";
            var json = await _Http.GetStringAsync(url).ConfigureAwait(false);
            return JsonDocument.Parse(json);
        }
    }
}

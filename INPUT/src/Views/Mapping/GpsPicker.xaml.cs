/*
 * Displays a WPF map control with camera pins and lets the user choose one location, kept in
 * GpsData, by double-tapping the map, typing coordinates or searching an address. Changes to Pins,
 * the pin collection, GpsData or the theme only set a flag and request a render. OnRender then
 * reconciles the graphics overlay with the current pins and zooms to them. If the map is not ready
 * or not visible, the zoom target is kept in SeekViewpoint and applied when the control next
 * becomes visible. Latitude and Longitude mirror GpsData when exactly one location is shown, and a
 * guard flag stops that write-back from creating a new GpsData. Pin taps are identified on the map
 * one at a time, and a request that arrives during an identify is queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ControlzEx.Theming;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using INPUT.Mapping;
using INPUT.Properties;
using INPUT.ViewModels.Mapping;
using ILoggerFactory = Microsoft.Extensions.Logging.ILoggerFactory;
using MapPoint = Esri.ArcGISRuntime.Geometry.MapPoint;
using MapView = Esri.ArcGISRuntime.UI.Controls.MapView;
using Task = System.Threading.Tasks.Task;

namespace INPUT.Views.Mapping;

[TemplatePart(Name = "PART_Map", Type = typeof(MapView))]
[TemplatePart(Name = "PART_AddressSearchBox", Type = typeof(AddressSearchBox))]
[TemplatePart(Name = "PART_EditButton", Type = typeof(Button))]
[TemplatePart(Name = "PART_CollapseButton", Type = typeof(Button))]
[TemplatePart(Name = "PART_ClearLocationData", Type = typeof(Button))]
[TemplatePart(Name = "PART_CancelButton", Type = typeof(Button))]
[TemplatePart(Name = "PART_SaveButton", Type = typeof(Button))]
[TemplatePart(Name = "PART_LongitudeTextBox", Type = typeof(TextBox))]
[TemplateVisualState(Name = FlyoutHidden, GroupName = CameraLocationFlyoutStates)]
[TemplateVisualState(Name = FlyoutShown, GroupName = CameraLocationFlyoutStates)]
[TemplateVisualState(Name = MapAvailable, GroupName = MapFlyoutStates)]
[TemplateVisualState(Name = MapUnavailable, GroupName = MapFlyoutStates)]
public partial class GpsPicker : ContentControl
{
    /// <summary>
    /// Pins drawn alongside GpsData; an observable collection is also watched for item changes, so
    /// adding or removing items redraws without replacing the list.
    /// </summary>
    public static readonly DependencyProperty PinsProperty =
        DependencyProperty.Register(
            nameof(Pins),
            typeof(IList<MapGps>),
            typeof(GpsPicker),
            new PropertyMetadata(null, OnPinsChanged));

    /// <summary>
    /// Set to 1 when pins must be redrawn and cleared atomically in OnRender, so many invalidations
    /// before one render cause a single reconciliation.
    /// </summary>
    private int _PinsInvalidated;

    /// <summary>
    /// True while OnRender writes Latitude and Longitude, so OnLatLongChanged ignores those writes
    /// instead of building a new GpsData from them.
    /// </summary>
    private bool _IsSyncingLatLong;

    /// <summary>
    /// Viewpoint computed while the map could not be moved; it becomes the initial viewpoint of the
    /// next Map created in OnIsVisibleChanged.
    /// </summary>
    private Viewpoint? SeekViewpoint { get; set; }
    /// <summary>
    /// Stays null until Initialize succeeds, and UpdateSearch does nothing while it is null.
    /// </summary>
    private LocatorTask? Geocoder { get; set; }

    /// <summary>
    /// The chosen location, two-way bound by default; every change triggers a pin redraw, which in
    /// turn updates Latitude and Longitude.
    /// </summary>
    public static readonly DependencyProperty GpsDataProperty =
        DependencyProperty.Register(
            nameof(GpsData),
            typeof(MapGps),
            typeof(GpsPicker),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                GpsDataPropertyChangedCallback));

    public static readonly DependencyProperty LocationAddressProperty =
        DependencyProperty.Register(
            nameof(LocationAddress),
            typeof(string),
            typeof(GpsPicker),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty LocationNameProperty =
        DependencyProperty.Register(
            nameof(LocationName),
            typeof(string),
            typeof(GpsPicker),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Latitude and Longitude share OnLatLongChanged, which acts only once both hold a value.
    /// </summary>
    public static readonly DependencyProperty LatitudeProperty =
        DependencyProperty.Register(
            nameof(Latitude),
            typeof(double?),
            typeof(GpsPicker),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnLatLongChanged));

    public static readonly DependencyProperty LongitudeProperty =
        DependencyProperty.Register(
            nameof(Longitude),
            typeof(double?),
            typeof(GpsPicker),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnLatLongChanged));

    public static readonly RoutedCommand Saved = new();
    public static readonly RoutedCommand Cancelled = new();
    public static readonly RoutedCommand LocationReset = new();
    public const string FlyoutHidden = nameof(FlyoutHidden);
    public const string FlyoutShown = nameof(FlyoutShown);

    public const string MapAvailable = nameof(MapAvailable);
    public const string MapUnavailable = nameof(MapUnavailable);
    public const string MapFlyoutStates = nameof(MapFlyoutStates);

    public const string CameraLocationFlyoutStates = nameof(CameraLocationFlyoutStates);

    /// <summary>
    /// Single overlay holding every pin graphic; it is attached to the MapView the first time the
    /// control is shown with no map set.
    /// </summary>
    private GraphicsOverlay GraphicOverlay { get; } = new();
    /// <summary>
    /// Maps each displayed MapGps to its graphic so OnRender can update or remove it and taps can
    /// be traced back to the pin.
    /// </summary>
    private Dictionary<MapGps, Graphic> GraphicsByGps { get; } = new();

    private MapView? _MapView;
    private AddressSearchBox? _AddressSearchBox;
    private Button? _EditButton;

    private Button? _CollapseButton;
    private Button? _CancelButton;
    private Button? _SaveButton;


    private bool _IsFullAppFeatureEnabled;
    private IMapLicensingService MapLicensingService { get; }
    private ILogger<GpsPicker> Logger { get; }

    private IFeatureManager FeatureManager { get; }

    /// <summary>
    /// IsIdentifying and NextIdentifyAction serialize identify calls; only the most recent request
    /// made during a running identify is kept.
    /// </summary>
    private bool IsIdentifying { get; set; }
    private Action? NextIdentifyAction { get; set; }
    /// <summary>
    /// Pin whose callout was last opened, used to skip re-showing the same callout while it is
    /// visible.
    /// </summary>
    private MapGps? LastDisplayedCalloutPin { get; set; }

    /// <summary>
    /// Event wiring happens before the design-mode check so the designer still gets handlers, but
    /// in design mode the services stay unassigned.
    /// </summary>
    public GpsPicker()
    {
        IsVisibleChanged += OnIsVisibleChanged;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;

        if (WpfMvvmExtensions.IsInDesignMode)
        {
            return;
        }

        MapLicensingService = Lib.Locator.GetRequiredService<IMapLicensingService>();
        Logger = Lib.Locator.GetRequiredService<ILogger<GpsPicker>>();
        FeatureManager = Lib.Locator.GetRequiredService<IFeatureManager>();
    }

    public IList<MapGps>? Pins
    {
        get => (IList<MapGps>?)GetValue(PinsProperty);
        set => SetValue(PinsProperty, value);
    }

    /// <summary>
    /// Moves the collection-changed handler from the old list to the new one so a replaced list
    /// stops triggering redraws, then schedules a redraw.
    /// </summary>
    private static void OnPinsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        GpsPicker self = (GpsPicker)d;

        if (e.OldValue is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= self.OnPinsCollectionChanged;
        }

        if (e.NewValue is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += self.OnPinsCollectionChanged;
        }

        self.InvalidatePins();
    }


    private void OnPinsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        InvalidatePins();
    }


    public MapGps? GpsData
    {
        get => (MapGps?)GetValue(GpsDataProperty);
        set => SetValue(GpsDataProperty, value);
    }

    private static void GpsDataPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is GpsPicker gpsPicker)
        {
            gpsPicker.InvalidatePins();
        }
    }

    public string? LocationAddress
    {
        get => (string?)GetValue(LocationAddressProperty);
        set => SetValue(LocationAddressProperty, value);
    }

    public string? LocationName
    {
        get => (string?)GetValue(LocationNameProperty);
        set => SetValue(LocationNameProperty, value);
    }

    public double? Latitude
    {
        get => (double?)GetValue(LatitudeProperty);
        set => SetValue(LatitudeProperty, value);
    }

    public double? Longitude
    {
        get => (double?)GetValue(LongitudeProperty);
        set => SetValue(LongitudeProperty, value);
    }

    /// <summary>
    /// Any user or binding change to a coordinate, once both are set, becomes a new GpsData scaled
    /// from the current map view; changes made by OnRender itself are skipped through
    /// _IsSyncingLatLong.
    /// </summary>
    private static void OnLatLongChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not GpsPicker gpsPicker || gpsPicker._IsSyncingLatLong)
        {
            return;
        }

        double? latitude = gpsPicker.Latitude;
        double? longitude = gpsPicker.Longitude;

        if (latitude is null || longitude is null)
        {
            return;
        }

        gpsPicker.UpdateGpsDataFromLocation(latitude.Value, longitude.Value);
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        // Exchange returns the previous flag and resets it in one step; when nothing was
        // invalidated the render skips all map work.
        if (Interlocked.Exchange(ref _PinsInvalidated, 0) <= 0)
        {
            return;
        }

        EnvelopeBuilder? builder = null;
        double? scale = null;

        // A set merges duplicates, so a GpsData equal to one of the pins yields a single entry and
        // graphic.
        HashSet<MapGps> mapPoints = new();

        if (Pins is not null)
        {
            foreach (MapGps gps in Pins)
            {
                mapPoints.Add(gps);
            }
        }

        if (GpsData is not null)
        {
            mapPoints.Add(GpsData);
        }

        //Remove graphics
        foreach (MapGps gps in GraphicsByGps.Keys.Where(gps => !mapPoints.Contains(gps)).ToList())
        {
            Graphic savedGraphic = GraphicsByGps[gps];
            GraphicsByGps.Remove(gps);
            GraphicOverlay.Graphics.Remove(savedGraphic);
        }

        //Add / Update Graphics
        foreach (MapGps gps in mapPoints)
        {
            // Entries without a map point get no graphic and do not extend the envelope, but they
            // still count toward the single-location check below.
            MapPoint? point = gps.GetMapPoint();
            if (point is null)
            {
                continue;
            }

            // The first drawable point seeds a zero-size envelope and supplies the zoom scale;
            // later points only widen the envelope. For two points, the view centres between them
            // at the first point's scale.
            if (builder is not null)
            {
                builder.UnionOf(point);
            }
            else
            {
                scale = gps.Scale;
                builder = new EnvelopeBuilder(point, 0, 0);
            }

            // Existing graphics keep their symbol and only move, so symbol changes such as counts
            // show only for newly added graphics.
            if (GraphicsByGps.TryGetValue(gps, out Graphic? foundGraphic))
            {
                foundGraphic.Geometry = point;
            }
            else
            {
                Graphic pointGraphic = new(point, CreateSymbol(gps));
                GraphicsByGps.Add(gps, pointGraphic);
                GraphicOverlay.Graphics.Add(pointGraphic);
            }
        }

        //Update Picker if only 1 location
        _IsSyncingLatLong = true;
        try
        {
            // With exactly one location its coordinates are copied into the coordinate properties
            // (longitude first, then latitude); with none or several both are cleared.
            if (mapPoints.Count == 1)
            {
                MapGps singlePoint = mapPoints.Single();
                Longitude = singlePoint.Longitude;
                Latitude = singlePoint.Latitude;
            }
            else
            {
                Latitude = null;
                Longitude = null;
            }
        }
        finally
        {
            _IsSyncingLatLong = false;
        }

        //Zoom in to just show points
        //Zoom in will be executed once drawing context has initialized
        if (builder is not null)
        {
            // A null scale from the first point falls back to 2000.
            Viewpoint viewPoint = new(builder.Center, scale ?? 2000);
            // The viewpoint is applied at once only when the map view is loaded and visible;
            // otherwise it is stored for OnIsVisibleChanged.
            if (_MapView is not null && _MapView.IsLoaded && IsVisible)
            {
                _ = _MapView.SetViewpointAsync(viewPoint);
                return;
            }

            SeekViewpoint = viewPoint;
        }
    }

    /// <summary>
    /// Unsubscribing first keeps repeated Loaded events from adding the theme handler twice.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        ThemeManager.Current.ThemeChanged -= ThemeChanged; // Unsubscribe to be extra sure
        ThemeManager.Current.ThemeChanged += ThemeChanged;
        InitializeFeatureDependenciesAsync();
    }

    private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
    {
        ThemeManager.Current.ThemeChanged -= ThemeChanged;
    }


    private void ThemeChanged(object? sender, ThemeChangedEventArgs e)
    {
        InvalidatePins();
    }

    /// <summary>
    /// Builds the pin image with a count label. With 3 videos and 2 audio items the label is "3
    /// |2", with 4 videos and no audio it is "4", and with neither there is no label.
    /// </summary>
    private static PictureMarkerSymbol CreateSymbol(MapGps gps, bool isSelected = false)
    {
        string? count = null;
        if (gps.VideoCount > 0 || gps.AudioCount > 0)
        {
            count = gps.AudioCount > 0 ? $"{gps.VideoCount} |{gps.AudioCount}" : gps.VideoCount.ToString(CultureInfo.InvariantCulture);
        }

        System.Windows.Media.Color? color = default;

        RuntimeImage icon = MapIconBuilder.CreateCameraMarkerImage(color, isSelected, count);
        return new PictureMarkerSymbol(icon)
        {
            Width = icon.Width,
            Height = icon.Height
        };
    }

    /// <summary>
    /// Marking the event handled after setting the location keeps the double-tap from also reaching
    /// the map's default handling.
    /// </summary>
    private void MapGeoDoubleTapped(object? sender, GeoViewInputEventArgs e)
    {
        UpdateUIFromMapPoint(e.Location);
        e.Handled = true;
    }

    /// <summary>
    /// The tapped point is projected to WGS84 so its Y and X become latitude and longitude; a
    /// projection that does not produce a point is ignored.
    /// </summary>
    private void UpdateUIFromMapPoint(MapPoint selectedPoint)
    {
        if (selectedPoint is null)
        {
            return;
        }

        // Get the input coordinates. project the selected point to WGS84 to get provided Lat/Long
        if (GeometryEngine.Project(selectedPoint, SpatialReferences.Wgs84) is not MapPoint projectedPoint)
        {
            return;
        }

        //Set Field Values
        if (_MapView is not null)
        {
            UpdateGpsDataFromLocation(projectedPoint.Y, projectedPoint.X);
        }
    }

    /// <summary>
    /// The new location keeps the current map scale but never zooms out past 2000. A scale of 50000
    /// gives 2000, 800 stays 800, and NaN or a missing map view gives 2000.
    /// </summary>
    private void UpdateGpsDataFromLocation(double latitude, double longitude)
    {
        double scale = _MapView is null ? double.NaN : _MapView.MapScale;
        double zoomScale = Math.Min(double.IsNaN(scale) ? 2000 : scale,
            2000);
        GpsData = new MapGps(latitude, longitude, zoomScale);
    }

    /// <summary>
    /// Dispatcher.Invoke runs InvalidateVisual on the UI thread, so collection changes raised on
    /// another thread can still request a render; the actual work happens in OnRender.
    /// </summary>
    private void InvalidatePins()
    {
        Interlocked.Exchange(ref _PinsInvalidated, 1);

        Dispatcher.Invoke(() => InvalidateVisual());
    }

    /// <summary>
    /// Creates the world geocoding locator, and the edit button is enabled only once it exists; a
    /// failure is logged and leaves the button as it was.
    /// </summary>
    private async Task Initialize()
    {
        try
        {
            // Create the locator task to use geocoding.
            Geocoder = await LocatorTask.CreateAsync(new Uri("https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer"));

            //Once the geocoder has been created, allow them to enter an address
            if (_EditButton is not null)
            {
                _EditButton.IsEnabled = true;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to configure search location dialog");
        }
    }

    /// <summary>
    /// Runs only when the control becomes visible, and a new imagery Map is created on each
    /// showing. A non-empty API key from the licensing service replaces the runtime key before the
    /// map is built.
    /// </summary>
    private async void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!(bool)e.NewValue)
        {
            return;
        }

        string? result = await MapLicensingService.GetApiKeyAsync(CancellationToken.None);
        if (result is not null && result.Length > 0)
        {
            ArcGISRuntimeEnvironment.ApiKey = result;
        }

        Map arcgisMap = new(BasemapStyle.ArcGISImagery);

        if (_MapView is not null)
        {
            // The overlay and double-tap handler are attached only while no map is set, so later
            // showings do not add the overlay again.
            if (_MapView.Map is null)
            {
                _MapView.GraphicsOverlays.Add(GraphicOverlay);
                _MapView.GeoViewDoubleTapped -= MapGeoDoubleTapped; // Remove so can be re-registered
                _MapView.GeoViewDoubleTapped += MapGeoDoubleTapped;
            }
        }

        if (SeekViewpoint is not null)
        {
            arcgisMap.InitialViewpoint = SeekViewpoint;
        }

        if (_MapView is not null)
        {
            _MapView.Map = arcgisMap;
        }

        // The map is shown as available only when the runtime holds a non-blank API key, whether
        // from this call or set earlier.
        VisualStateManager.GoToState(this, string.IsNullOrWhiteSpace(ArcGISRuntimeEnvironment.ApiKey) ? MapUnavailable : MapAvailable, false); // Sets Initial States
    }


    /// <summary>
    /// Identifies at most one pin within 10 pixels of the point and toggles its selection; a tap
    /// away from any pin toggles the first selected pin instead. If none is selected, First throws
    /// and the catch logs the error.
    /// </summary>
    private async Task MapViewTapped(Point point)
    {
        double tolerance = 10;
        int maximumResults = 1;
        bool returnPopupsOnly = false;

        try
        {
            if (_MapView is null)
            {
                return;
            }

            IdentifyGraphicsOverlayResult identifyResult = await _MapView.IdentifyGraphicsOverlayAsync(GraphicOverlay, point, tolerance, returnPopupsOnly, maximumResults);
            if (identifyResult.Graphics.Count > 0)
            {
                Graphic? found = identifyResult.Graphics.FirstOrDefault(GraphicsByGps.ContainsValue);

                if (found is null)
                {
                    return;
                }

                if (GraphicsByGps.Count == 0)
                {
                    GraphicOverlay.Graphics.Clear();
                }

                KeyValuePair<MapGps, Graphic> gpsGraphic = GraphicsByGps.First(x => x.Value == found);

                TogglePin(gpsGraphic);
            }
            else
            {
                KeyValuePair<MapGps, Graphic> gpsGraphic = GraphicsByGps.First(static x => x.Key.IsSelected);

                TogglePin(gpsGraphic);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error trying to identify tap");
        }
    }

    /// <summary>
    /// Replaces both graphic and dictionary key, as the key is a new MapGps copy with IsSelected
    /// flipped and the symbol is rebuilt to match the new selection state.
    /// </summary>
    private void TogglePin(KeyValuePair<MapGps, Graphic> clickedPin)
    {
        MapGps gps = clickedPin.Key;

        PictureMarkerSymbol symbol = CreateSymbol(gps, !clickedPin.Key.IsSelected);

        GraphicOverlay.Graphics.Remove(clickedPin.Value);

        Graphic newGraphic = new(clickedPin.Value.Geometry, symbol);
        GraphicOverlay.Graphics.Add(newGraphic);

        GraphicsByGps.Remove(gps);

        MapGps newKey = gps with
        {
            IsSelected = !gps.IsSelected
        };

        GraphicsByGps.Add(newKey, newGraphic);
    }

    /// <summary>
    /// Consumes the map input event so the map's default gesture handling does not run.
    /// </summary>
    private static void DoNothingHandler(object? sender, GeoViewInputEventArgs e)
    {
        e.Handled = true;
    }

    /// <summary>
    /// When an identify is already running, the request is stored as the follow-up, replacing any
    /// earlier one, and runs after the current identify finishes. Its returned task is discarded.
    /// </summary>
    private async Task IdentifyGraphicOverlayAsync(MapView mapView, Point position)
    {
        if (IsIdentifying)
        {
            NextIdentifyAction = () =>  IdentifyGraphicOverlayAsync(mapView, position);
            return;
        }

        IsIdentifying = true;

        try
        {
            IdentifyGraphicsOverlayResult identifyResult = await mapView.IdentifyGraphicsOverlayAsync(GraphicOverlay, position, 1, false);

            // A tap on empty map closes any open callout.
            if (!identifyResult.Graphics.Any())
            {
                mapView.DismissCallout();
                return;
            }

            Graphic? found = identifyResult.Graphics.FirstOrDefault(GraphicsByGps.ContainsValue);

            if (found is null)
            {
                return;
            }

            KeyValuePair<MapGps, Graphic> gpsGraphic = GraphicsByGps.First(x => x.Value == found);
            MapGps gps = gpsGraphic.Key;

            // The callout is rebuilt only when none is visible or a different pin was hit, so
            // tapping the same pin again leaves it open.
            if (!mapView.IsCalloutVisible || gps != LastDisplayedCalloutPin)
            {
                LastDisplayedCalloutPin = gps;

                MapPoint? calloutPoint = found.Geometry?.Extent?.GetCenter();
                if (calloutPoint is not null)
                {
                    // Width is the control width less 25, at least 100, and text is wrapped at
                    // about 6 pixels per character. A 625-pixel control gives a 600-pixel callout
                    // wrapped every 100 characters; a 50-pixel control gives 100 pixels and 16
                    // characters.
                    double maxWidth = Math.Max(100, ActualWidth - 25);
                    CalloutDefinition callout = new(gps.Title, WrapText(gps.Description, (int)(maxWidth / 6)))
                    {
                        MaxWidth = maxWidth
                    };
                    mapView.ShowCalloutAt(calloutPoint, callout);
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error trying to identify tap");
        }
        finally
        {
            IsIdentifying = false;
        }

        // The follow-up runs after IsIdentifying is cleared, so it starts a real identify instead
        // of queuing itself again.
        if (NextIdentifyAction is not null)
        {
            Action action = NextIdentifyAction;
            NextIdentifyAction = null;
            action();
        }
    }

    /// <summary>
    /// Positions are taken relative to the map view, since identify expects screen coordinates in
    /// that control.
    /// </summary>
    private async void EditOnClick(object sender, MouseEventArgs e)
    {
        if (_MapView is null)
        {
            return;
        }

        Point position = e.GetPosition(_MapView);
        await IdentifyGraphicOverlayAsync(_MapView, position);
    }

    /// <summary>
    /// async void, so errors are caught here and logged; the Escape handler is attached only when
    /// the full-app feature is enabled.
    /// </summary>
    private async void InitializeFeatureDependenciesAsync()
    {
        try
        {
            _IsFullAppFeatureEnabled = await FeatureManager.IsEnabledAsync(Feature.RequireFullApp).ConfigureAwait(true);

            if (_IsFullAppFeatureEnabled)
            {
                KeyDown += OnKeyDown;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to check full app feature");
        }
    }
    

    /// <summary>
    /// Splits text recursively into lines of lineLength characters, adding "~" when a break falls
    /// between two letters. For "abcdef" with 3 the result is "abc~\ndef"; null, text that already
    /// fits, or a non-positive length return the input unchanged.
    /// </summary>
    public static string? WrapText(string? text, int lineLength)
    {
        if (text is null || text.Length <= lineLength || lineLength <= 0)
        {
            return text;
        }

        bool hyphenate = char.IsLetter(text[lineLength - 1]) && char.IsLetter(text[lineLength]);

        return string.Concat(text.AsSpan(0, lineLength), hyphenate ? "~" : "", "\n", WrapText(text[lineLength..], lineLength));
    }

    /// <summary>
    /// Escape closes the edit flyout without saving, as the cancel button does.
    /// </summary>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            VisualStateManager.GoToState(this, FlyoutHidden, true);
            e.Handled = true;
        }
    }

    private void CancelButtonOnClick(object sender, RoutedEventArgs e)
    {
        VisualStateManager.GoToState(this, FlyoutHidden, true);
    }

    private void CollapseButtonOnClick(object sender, RoutedEventArgs e)
    {
        VisualStateManager.GoToState(this, FlyoutHidden, true);
    }

    private void EditButtonOnClick(object sender, RoutedEventArgs e)
    {
        VisualStateManager.GoToState(this, FlyoutShown, true);
        e.Handled = true;
    }

    private void SaveButtonOnClick(object sender, RoutedEventArgs e)
    {
        VisualStateManager.GoToState(this, FlyoutHidden, true);
    }

    /// <summary>
    /// The typed address is stored before searching so it stays bound even when the search finds
    /// nothing or fails; failures are logged because this method is async void.
    /// </summary>
    private async void SearchAddress(string address)
    {
        LocationAddress = address;

        try
        {
            await UpdateSearch(address);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Unable to search address");
        }
    }

    /// <summary>
    /// Geocodes the top suggestion's label, animates the map to the result's extent over two
    /// seconds, then stores its WGS84 display location as GpsData at scale 2000. An empty input, a
    /// missing locator or no results leave GpsData unchanged.
    /// </summary>
    private async Task UpdateSearch(string address)
    {
        if (string.IsNullOrWhiteSpace(address))
        {
            return;
        }

        if (Geocoder is null)
        {
            return;
        }

        IReadOnlyList<SuggestResult>? suggestions = await Geocoder.SuggestAsync(address);

        if (suggestions.Count < 1)
        {
            return;
        }

        IReadOnlyList<GeocodeResult> results = await Geocoder.GeocodeAsync(suggestions[0].Label);

        if (results.Count < 1)
        {
            return;
        }

        if (_MapView is not null)
        {
            await _MapView.SetViewpointAsync(new Viewpoint(results[0].Extent), TimeSpan.FromSeconds(2));
        }

        MapPoint? point = results[0].DisplayLocation;

        if (point is null)
        {
            return;
        }

        if (GeometryEngine.Project(point, SpatialReferences.Wgs84) is not MapPoint projectedPoint)
        {
            return;
        }

        GpsData = new MapGps(projectedPoint.Y, projectedPoint.X, 2000);
    }
}

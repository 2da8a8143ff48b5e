/*
 * A WPF control that shows an ArcGIS imagery map with an address search box. Outside design mode,
 * the constructor resolves a logger and a licensing service and waits for the control to become
 * visible. Each time it is shown, it applies the API key and creates the world geocoder if it is
 * missing. The map is built only when none is assigned yet. Addresses picked in the search box are
 * suggested, then geocoded, and the view animates to the result.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;
using INPUT.Lib;
using INPUT.Mapping;
using Microsoft.Extensions.Logging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;

namespace INPUT.Views.Mapping
{
  public partial class BasicMap : UserControl, IComponentConnector
  {
    private IMapLicensingService MapLicensingService { get; }
    /// <summary>
    /// Stays null if creation fails; searches then return nothing until a later show retries
    /// creation.
    /// </summary>
    private LocatorTask? Geocoder { get; set; }
    private ILogger<BasicMap> Logger { get; }

    /// <summary>
    /// Both factories build 40x40 picture markers from the same image builder; the selected variant
    /// passes true.
    /// </summary>
    public static MarkerSymbol DefaultSymbol(Color? color = null) => new PictureMarkerSymbol(MapIconBuilder.CreateCameraMarkerImage(color)) { Width = 40, Height = 40 };

    public static MarkerSymbol DefaultSelectedSymbol(Color? color = null) => new PictureMarkerSymbol(MapIconBuilder.CreateCameraMarkerImage(color, true)) { Width = 40, Height = 40 };

    public Envelope? InitialGeometry { get; set; }

    public event EventHandler<Map>? MapInitialized;

    public BasicMap()
    {
      InitializeComponent();
      // The early return leaves Logger and MapLicensingService unset, so only the designer may
      // skip them.
      if (WpfMvvmExtensions.IsInDesignMode)
        return;

      this.AddressSearchBox.AddressSelected += UpdateSearch;
      Logger = Lib.Locator.GetRequiredService<ILogger<BasicMap>>();
      MapLicensingService = Lib.Locator.GetRequiredService<IMapLicensingService>();

      this.IsVisibleChanged += SetInitialMapView;
    }

    private async Task InitializeGeocoder()
    {
      try
      {
        Geocoder = await LocatorTask.CreateAsync(new Uri("https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer"));
      }
      catch (Exception exception)
      {
        Logger.LogError(exception, "Error getting locator task.");
      }
    }

    private async void SetInitialMapView(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Only a change to visible does work; hiding the control is ignored.
      if (!(bool)e.NewValue)
        return;

      var apiKey = await this.MapLicensingService.GetApiKeyAsync();
      // A null or empty key leaves any previously set global key in place.
      if (apiKey != null && apiKey.Length > 0)
      {
        ArcGISRuntimeEnvironment.ApiKey = apiKey;
      }

      if (this.Geocoder == null)
      {
        await this.InitializeGeocoder();
      }

      this.MapView.SelectionProperties = new SelectionProperties(System.Drawing.Color.White);
      // Later visibility changes keep the existing map and viewpoint, so MapInitialized is raised
      // only when this code creates the map.
      if (this.MapView.Map == null)
      {
        var map = new Map(BasemapStyle.ArcGISImagery);
        this.MapView.Map = map;
        this.MapInitialized?.Invoke(this, map);
        if (this.InitialGeometry != null)
          _ = this.MapView.SetViewpointGeometryAsync(this.InitialGeometry, 50);
      }
    }

    /// <summary> Retrieve the geocode result asynchronously for the given address. </summary>
    private async Task<GeocodeResult?> GetGeocodeResult(string address)
    {
      if (string.IsNullOrWhiteSpace(address) || this.Geocoder == null)
        return null;

      // Only the first suggestion's label is geocoded, and only its first candidate is returned.
      var suggestionResults = await this.Geocoder.SuggestAsync(address);
      if (suggestionResults.Count < 1)
        return null;

      var suggestionResult = suggestionResults[0];
      var result = await this.Geocoder.GeocodeAsync(suggestionResult.Label);
      if (result.Count < 1)
        return null;

      return result[0];
    }

    /// <summary> Updates Map Search result Using LocatorTask. </summary>
    private async void UpdateSearch(string address)
    {
      // Blank text is rejected later, when GetGeocodeResult returns null.
      if (address == null)
        return;

      if (this.MapView != null)
      {
        try
        {
          var result = await this.GetGeocodeResult(address);
          if (result != null)
          {
            await this.MapView.SetViewpointAsync(new Viewpoint(result.Extent), TimeSpan.FromSeconds(2));
          }
        }
        catch (Exception exception)
        {
          // Logging here keeps exceptions from escaping this async void handler onto the
          // dispatcher.
          Logger.LogError(exception, "Error updating map search.");
        }
      }
    }

    private void AddressSearchBoxCard_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      this.AddressSearchBox.ClosePopup();
    }
  }
}

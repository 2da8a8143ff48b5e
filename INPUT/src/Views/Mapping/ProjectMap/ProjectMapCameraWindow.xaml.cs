using System.Windows;
using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.ViewModels;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Mapping.ProjectMap;
using Telerik.Windows.Controls;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Interaction logic for ProjectMapCameraWindow.xaml
/// </summary>
public partial class CaptureVideoWindow : Window
{
    /// <summary>
    /// Extent the map can start at; left unset, no initial extent is given here.
    /// </summary>
    public Envelope? InitialGeometry { get; set; }

    /// <summary>
    /// Default Viewpoint selection marker.
    /// </summary>
    /// <param name="color">
    /// Optional color to re-tint the camera icon.
    /// </param>
    /// <returns>
    /// A camera iconographic.
    /// </returns>
    public static MarkerSymbol DefaultSelectedSymbol(Color? color = null) =>
        new PictureMarkerSymbol(MapIconBuilder.CreateCameraMarkerImage(color)) { Width = 40, Height = 40, };

    /// <summary>
    /// Throws InvalidCastException if DataContext is not a CameraViewModel.
    /// </summary>
    private CameraViewModel ViewModel => (CameraViewModel)DataContext;

    public CaptureVideoWindow()
    {
        InitializeComponent();
    }
}

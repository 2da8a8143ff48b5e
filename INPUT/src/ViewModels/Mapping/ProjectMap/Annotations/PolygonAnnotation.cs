using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Models.Drawing;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public partial class PolygonAnnotation : StaticAnnotation
{
    public ObservableCollection<Point> Points { get; } = [];

    public PolygonAnnotation()
    {
        // CanClose depends on the point count and on the first and last points, so every edit to
        // Points has to notify it.
        Points.CollectionChanged += (_, _) => OnPropertyChanged(nameof(CanClose));
    }

    // Indicates whether the polygon can be closed
    // Closed if the first and last points are near each other and has at minimum three points
    public bool CanClose => !IsClosed && Points.Count > 2 && AreNear(Points[0], Points[^1]);

    // Line length approximation using Manhattan distance
    // It's not as slow as the Euclidean distance, because it avoids the square root calculation
    private static bool AreNear(Point point1, Point point2, int tolerance = 10) => Math.Abs(point1.X - point2.X) + Math.Abs(point1.Y - point2.Y) <= tolerance * 2;

    /// <summary>
    /// Changing IsClosed does not notify CanClose, so bindings to CanClose go stale until Points
    /// changes again.
    /// </summary>
    [ObservableProperty]
    public partial bool IsClosed { get; set; }

    [ObservableProperty]
    public partial Color? FillColor { get; set; }

    /// <summary>
    /// With the default of 0 the fill is fully transparent until an opacity is set.
    /// </summary>
    [ObservableProperty]
    public partial double FillOpacity { get; set; }
}

using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

/// <summary>
///     Visual model of an arrow annotation rendered on the project map canvas.
/// </summary>
public partial class ArrowAnnotation : StaticAnnotation
{
    /// <summary>
    /// Each endpoint change raises a change notice for Angle, since Angle is computed and has no
    /// field of its own.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(Angle))]
    private double _x1;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(Angle))]
    private double _y1;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(Angle))]
    private double _x2;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(Angle))]
    private double _y2;

    /// <summary>
    ///     Gets the angle of the arrow in degrees, calculated from the start and end coordinates.
    /// </summary>
    public double Angle =>
        Math.Atan2(Y2 - Y1, X2 - X1) * (180.0 / Math.PI);
}

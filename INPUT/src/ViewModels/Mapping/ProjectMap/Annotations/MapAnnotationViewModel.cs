/*
 * Base for map annotations, with observable selection, colour, visibility and thickness;
 * subclasses supply the position.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Models.Drawing;
using System.Windows;
using System.Windows.Media;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public abstract partial class MapAnnotationViewModel() : ObservableObject
{
    [ObservableProperty]
    public partial bool IsSelected { get; set; }

    [ObservableProperty]
    public partial Color? ForegroundColor { get; set; }

    [ObservableProperty]
    public partial bool IsVisible { get; set; } = true;

    [ObservableProperty]
    public partial double Thickness { get; set; }

    public abstract double Left { get; set; }
    public abstract double Top { get; set; }

    /// <summary>
    /// MemberwiseClone is shallow, so reference-typed members, such as subclass collections, stay
    /// shared between the original and the copy.
    /// </summary>
    public MapAnnotationViewModel Clone() => (MapAnnotationViewModel)MemberwiseClone();
}

/*
 * Stores a freehand stroke as a list of points that is replaced as a whole.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Models.Drawing;
using System.Windows;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public partial class PenAnnotation : StaticAnnotation
{
    [ObservableProperty]
    public partial IReadOnlyList<Point> Points { get; set; } = [];
}

/*
 * Holds a text annotation's content, font size, size and optional background color as observable
 * properties, which the toolkit's source generator creates from the underscore-prefixed fields.
 */
using OpenCvSharp;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace INPUT.ViewModels.Mapping.ProjectMap.Annotations;

public partial class TextAnnotation : StaticAnnotation, ISizedAnnotation
{
    [ObservableProperty]
    private string? _Text;

    [ObservableProperty]
    private double _FontSize;

    [ObservableProperty]
    private double _Width;

    [ObservableProperty]
    private double _Height;

    [ObservableProperty]
    private Color? _BackgroundColor;
}

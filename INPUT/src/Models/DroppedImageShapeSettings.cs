/*
 * Bundles the shape, layer visibility, foreground brush, fonts, font size and drop point used for
 * a dropped image into one record; values are set at construction or through with-expressions, and
 * record equality compares them all.
 */
using System.Windows;
using System.Windows.Media;

namespace INPUT.Models;

public record DroppedImageShapeSettings(object? SelectedShape, bool ShapesLayerVisible, SolidColorBrush? Foreground,
    FontFamily? FontFamily, FontFamily? DefaultFontFamily, double ShapeFontSize, Point DropPoint)
{
    public new object SelectedShape { get; init; } = SelectedShape;
    public new bool ShapesLayerVisible { get; init; } = ShapesLayerVisible;
    public new SolidColorBrush? Foreground { get; init; } = Foreground;
    public new FontFamily? FontFamily { get; init; } = FontFamily;
    public new FontFamily? DefaultFontFamily { get; init; } = DefaultFontFamily;
    public new double ShapeFontSize { get; init; } = ShapeFontSize;
    public new Point DropPoint { get; init; } = DropPoint;
    /// <summary>
    /// A constant, so it is shared by every instance and takes no part in construction or equality.
    /// </summary>
    public const double DefaultCaptionWidth = 375;
}

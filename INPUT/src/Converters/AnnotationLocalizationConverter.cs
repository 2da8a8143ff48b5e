/*
 * Maps an annotation object to the localized display name of its shape, for showing in the UI.
 */
using System.Windows;
using System.Windows.Data;
using INPUT.Lib;
using INPUT.Properties;
using INPUT.ViewModels.Mapping.ProjectMap.Annotations;
using System.Globalization;

namespace INPUT.Converters;


public class AnnotationLocalizationConverter : IValueConverter
{
    /// <summary>
    /// Resolved once through Locator when the type is first used, then shared by all instances.
    /// </summary>
    private static ILocalizer Localizer { get; } = Locator.GetRequiredService<ILocalizer>();


    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Matches on the annotation's runtime type. Any other value, including null, yields null,
        // so the target shows nothing.
        return value switch
        {
            PolygonAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_Polygon),
            ArrowAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_Arrow),
            PenAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_Pen),
            EllipseAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_Ellipse),
            RectangleAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_Rectangle),
            TextAnnotation => Localizer.GetString(LocalizationKey.CanvasShape_TextBox),
            _ => null
        };
    }

    /// <summary>
    /// Only one-way bindings are supported.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}

/*
 * Value converter giving the localized display name of an annotation filter. Only BrightnessFilter
 * is mapped, to the brightness/contrast name. Any other value, null included, yields null, and
 * converting back is not supported.
 */
using INPUT.Properties;
using System.Globalization;
using System.Windows.Data;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>
/// Converter class for showing the correct localized name of annotation filters.
/// </summary>
public class AnnotationFilterLocalizationConverter : IValueConverter
{
    private static ILocalizer Localizer { get; } = Lib.Locator.GetRequiredService<ILocalizer>();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A new filter type shows no name until it gets its own case here.
        return value switch
        {
            ViewModels.Mapping.ProjectMap.Annotations.Filters.BrightnessFilter brightnessFilter => 
                Localizer.GetString(LocalizationKey.AnnotationFilters_BrightnessContrast_Name),
            _ => null
        };
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}

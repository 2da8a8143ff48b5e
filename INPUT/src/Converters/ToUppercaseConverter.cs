/*
 * Upper-cases the value's text using the binding culture's casing rules. Null stays null.
 */
namespace INPUT.Converters;

public class ToUppercaseConverter : MarkupValueConverter
{
    public override object? Convert(object? value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return value?.ToString()?.ToUpper(culture);
    }
}

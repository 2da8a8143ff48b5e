/*
 * Formats a TimeSpan as text with the binding culture and parses text back. Blank or unparsable
 * input returns Binding.DoNothing, so the source keeps its value.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters;

public partial class TimeSpanConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
        => value is TimeSpan span ? span.ToString(null, culture) : Binding.DoNothing;

    public object? ConvertBack(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return Binding.DoNothing;
        }

        string? input = value.ToString();
        if (string.IsNullOrWhiteSpace(input))
        {
            return Binding.DoNothing;
        }

        // A comma that sits between two word characters becomes a period, so "1:30:05,5" is parsed
        // as "1:30:05.5". A comma next to a space is left unchanged.
        input = Regex.Replace(input, @"\b,\b", ".");

        if (TimeSpan.TryParse(input, culture, out TimeSpan span))
        {
            return span;
        }

        return Binding.DoNothing;
    }
}

/*
 * Parses text to an int and formats ints back, both with the invariant culture. Input it cannot
 * handle returns Binding.DoNothing, which leaves the target unchanged.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters;

public partial class StringToIntConverter : IValueConverter
{
    public object? ConvertBack(object? value, Type targetType, object parameter, CultureInfo culture)
        => value is int number ? number.ToString(CultureInfo.InvariantCulture) : Binding.DoNothing;

    public object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return Binding.DoNothing;
        }

        // The culture argument is ignored here. " 42 " parses to 42, while "1,000" and "1.5" fail.
        if (int.TryParse(value.ToString(), CultureInfo.InvariantCulture, out int numValue))
        {
            return numValue;
        }
        else
        {
            return Binding.DoNothing;
        }
    }
}

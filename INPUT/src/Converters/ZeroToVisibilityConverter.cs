/*
 * Yields Visible when a count is zero and Collapsed otherwise, with null read as 0.
 */
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters;

/// <summary>
/// The value goes through Convert.ToInt32 with the binding culture, so the numeric string "0" also
/// counts as zero.
/// </summary>
[ValueConversion(typeof(Visibility), typeof(int))]
public class ZeroToVisibilityConverter : MarkupValueConverter
{
    /// <summary>
    /// Visible when the count is zero.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
        System.Convert.ToInt32(value ?? 0, culture) == 0 ? Visibility.Visible : Visibility.Collapsed;
}

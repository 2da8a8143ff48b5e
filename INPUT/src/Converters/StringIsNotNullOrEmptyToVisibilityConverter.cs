/*
 * Maps a string to Visibility. Non-empty strings are Visible, while null, empty or non-string
 * values get FalseVisibility.
 */
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters;

[ValueConversion(typeof(string), typeof(bool))]
public class StringIsNotNullOrEmptyToVisibilityConverter : MarkupValueConverter
{
    /// <summary>
    /// Set this to Hidden to keep the layout space when the string is empty.
    /// </summary>
    public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;

    public override object Convert(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return string.IsNullOrEmpty(value as string)
            ? FalseVisibility
            : Visibility.Visible;
    }
}

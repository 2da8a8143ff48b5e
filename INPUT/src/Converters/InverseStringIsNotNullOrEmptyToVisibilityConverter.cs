/*
 * Gives Visible for a null or empty string, and otherwise FalseVisibility, which is Collapsed by
 * default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class InverseStringIsNotNullOrEmptyToVisibilityConverter : MarkupValueConverter
    {
        public Visibility FalseVisibility { get; set; } = Visibility.Collapsed;

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-string values become null here, so they also give Visible.
            return string.IsNullOrEmpty(value as string) ? Visibility.Visible : FalseVisibility;
        }
    }
}

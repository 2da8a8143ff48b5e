/*
 * True maps to TrueValue, which is Collapsed unless it is set otherwise, and every other value
 * maps to Visible.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class InverseBooleanToVisibilityConverter : MarkupValueConverter
    {
        public Visibility TrueValue { get; set; } = Visibility.Collapsed;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is true ? TrueValue : Visibility.Visible;
    }
}

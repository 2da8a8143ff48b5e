/*
 * Combines a bound Color and a bound double into one SolidColorBrush whose Opacity is the double,
 * leaving the colour's own alpha untouched.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace INPUT.Converters
{
    public class ColorOpacityToSolidColorBrushMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is null || values.Length != 2)
                return null;

            // These are exact type tests, so an integer opacity or a brush in the first slot gives
            // null.
            if (values[0] is not Color color
                || values[1] is not double doubleValue)
                return null;

            return new SolidColorBrush(color) { Opacity = doubleValue };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}

/*
 * Turns a content width, viewport width and maximum into content width × 100 / (maximum −
 * viewport); for 500, 200 and 400 that is 500 × 100 / 200 = 250.
 */
using System.Globalization;
using System.Windows;
using INPUT.Converters;

namespace INPUT.Controls;

public class TimelineContentWidthMultiConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        double stackContentWidth = default;
        double viewportWidth = default;
        double maximumValue = default;
        // Needs exactly three boxed doubles; anything else, including ints, yields UnsetValue so
        // the binding falls back.
        if (values is not null && values.Length is 3)
        {
            if (values[0] is not double) return DependencyProperty.UnsetValue;
            stackContentWidth = (double)values[0];

            if (values[1] is not double) return DependencyProperty.UnsetValue;
            viewportWidth = (double)values[1];

            if (values[2] is not double) return DependencyProperty.UnsetValue;
            maximumValue = (double)values[2];
        }
        else return DependencyProperty.UnsetValue;

        return stackContentWidth * (1.0 / ((maximumValue - viewportWidth) / 100.0));
    }
}

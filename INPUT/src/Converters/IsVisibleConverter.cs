/*
 * Maps between bool and Visibility in both directions, and ConvertBack reuses Convert, so the
 * runtime type of the value picks the direction.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public partial class IsVisibleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A Visibility gives true only when it is Visible, so Hidden and Collapsed both give
        // false.
        if (value is Visibility visibility)
            return visibility == Visibility.Visible;
        // Any other value, including null or a boxed false, gives Collapsed.
        return value is true ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Convert(value, targetType, parameter, culture);
    }
}

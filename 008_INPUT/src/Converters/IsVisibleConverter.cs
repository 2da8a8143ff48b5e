using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public partial class IsVisibleConverter : IValueConverter
{
    /// <summary>
    /// Converting back runs the same conversion as the forward direction, so the mapping is treated
    /// as its own inverse.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return Convert(value, targetType, parameter, culture);
    }
}

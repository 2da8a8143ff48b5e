/*
 * Compares two bound values as integers and returns true when the first is less than or equal to
 * the second. The conversion works one way only.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using INPUT.Common.Extensions;

namespace INPUT.Converters;

public class LessThanMultiConverter : IMultiValueConverter
{
    #region IMultiValueConverter Members
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Both values must be present and set. Otherwise DoNothing leaves the target's current
        // value in place.
        if (values is not null && values.Length == 2 && values.All(x => x != DependencyProperty.UnsetValue))
        {
            // Equal values give true, so 5 and 5 give true. Both values are read with invariant
            // culture.
            return System.Convert.ToInt32(values[0], CultureInfo.InvariantCulture) <= System.Convert.ToInt32(values[1], CultureInfo.InvariantCulture);
        }

        return Binding.DoNothing;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    { throw new NotSupportedException(); }
    #endregion
}

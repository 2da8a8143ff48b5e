/*
 * Turns a bool into Visible or Hidden. Hidden keeps the element's layout space, unlike Collapsed.
 */
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls.Diagrams;
using System.Globalization;

namespace INPUT.Converters;

[ValueConversion(typeof(Visibility), typeof(bool))]
public class BooleanToVisibilityHiddenConverter : MarkupValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Both checks throw instead of falling back, so a wrong target type or a non-bool value
        // fails the conversion.
        if (targetType != typeof(Visibility))
            throw new InvalidOperationException("Only conversion to Visibility is supported.");

        if (value is not bool)
            throw new InvalidOperationException("Only conversion from bool is supported.");

        return ((bool)value ? Visibility.Visible : Visibility.Hidden);
    }
}

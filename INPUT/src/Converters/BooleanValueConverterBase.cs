/*
 * Base for single-value converters that derive a bool, optionally negate it, and return it as a
 * bool or a Visibility.
 */
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace INPUT.Converters;

[ValueConversion(typeof(object), typeof(bool))]
[ValueConversion(typeof(object), typeof(Visibility))]
public abstract class BooleanValueConverterBase : MarkupValueConverter
{
    /// <summary>
    /// Set from XAML to negate the subclass's result.
    /// </summary>
    public bool Invert { get; set; }


    public abstract bool Convert(object value, object parameter);

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var convertedValue = Convert(value, parameter);


        // The negation happens before the Visibility mapping, so with Invert set a false result
        // shows as Visible.
        if (Invert)
            convertedValue = !convertedValue;

        if (targetType == typeof(Visibility))
            return convertedValue ? Visibility.Visible : Visibility.Collapsed;


        return convertedValue;
    }
}

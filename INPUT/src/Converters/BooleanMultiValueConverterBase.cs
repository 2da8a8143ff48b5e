/*
 * Base for multi-value converters that derive one bool from the inputs and return either that bool
 * or a Visibility.
 */
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace INPUT.Converters;

[ValueConversion(typeof(object[]), typeof(bool))]
[ValueConversion(typeof(object[]), typeof(Visibility))]
public abstract class BooleanMultiValueConverterBase : MarkupMultiValueConverter
{
    /// <summary>
    /// Subclasses compute the bool here. The override below then adapts it to the binding's target
    /// type.
    /// </summary>
    public abstract bool Convert(object[] values, object parameter);

    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var result = Convert(values, parameter);


        // For a Visibility target, false becomes Collapsed; every other target gets the bool
        // itself.
        if (targetType == typeof(Visibility))
            return result ? Visibility.Visible : Visibility.Collapsed;


        return result;
    }
}

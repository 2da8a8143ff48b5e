/*
 * Reports whether the bound value is non-null: as Visible or NullVisibility when the target type
 * is Visibility, otherwise as a boxed bool.
 */
namespace INPUT.Converters;

using System.Globalization;
using System.Windows;

public class NotNullValueConverter : MarkupValueConverter
{
    public Visibility NullVisibility { get; set; } = Visibility.Collapsed;

    public override object? Convert(
        object value,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        var isNotNull = value != null;

        if (targetType == typeof(Visibility))
        {
            return isNotNull ? Visibility.Visible : this.NullVisibility;
        }

        return isNotNull;
    }
}

/*
 * Maps zero-based frame numbers to the numbers the user sees and back. It adds one for display and
 * subtracts one on input unless the settings count frames from zero, and it treats missing options
 * as counting from one.
 */
namespace INPUT.Converters;

using System.Globalization;
using INPUT.Properties;
using Microsoft.Extensions.Options;
using Microsoft.Xaml.Behaviors;
using System.Windows.Data;

[ValueConversion(typeof(long), typeof(long))]
public class OneBasedValueConverter : MarkupValueConverter
{
    private readonly IOptionsMonitor<GeneralAppSettings>? options;

    public OneBasedValueConverter(
            IOptionsMonitor<GeneralAppSettings> options)
    {
        this.options = options;
    }
    public OneBasedValueConverter() : this(
        Locate<IOptionsMonitor<GeneralAppSettings>>()
    )
    { }

    public override object? Convert(
        object value,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        // The value is converted to long with the given culture; for example, 0 is shown as 1 when
        // counting from one.
        var valueNr = System.Convert.ToInt64(value, culture);

        if (this.options == null || !this.options.CurrentValue.CountFramesFromZero)
        {
            valueNr++;
        }

        return valueNr;
    }

    public override object? ConvertBack(
        object? value,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        NumberStyles styles = NumberStyles.Integer;
        // Text that is not an integer in the given culture returns null; "1" comes back as 0 when
        // counting from one and is then changed to the binding's target type.
        if (!long.TryParse(value?.ToString(), styles, culture, out var valueNr))
            return null;

        if (this.options == null || !this.options.CurrentValue.CountFramesFromZero)
        {
            valueNr--;
        }

        return System.Convert.ChangeType(valueNr, targetType, culture);
    }
}

/*
 * Returns whether the bound TimeSpan is equal to or greater than the threshold parsed from the
 * parameter, for example "00:05:00". A bad parameter or a non-TimeSpan value gives false.
 */
namespace INPUT.Converters;

public class TimeSpanGreaterThanConverter : MarkupValueConverter
{
    public override object Convert(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (!TimeSpan.TryParse(parameter is not null ? parameter.ToString() : null, out TimeSpan threshold))
        {
            return false;
        }

        if (value is not TimeSpan timeSpan)
        {
            return false;
        }

        return timeSpan >= threshold;
    }
}

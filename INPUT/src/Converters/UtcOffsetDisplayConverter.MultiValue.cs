using System.Globalization;
using System.Windows;
using INPUT.Localization;

namespace INPUT.Converters;

/// <summary>
/// Converts a <see cref="DateTime"/> and a time zone to a UTC offset display string.
/// </summary>
/// <remarks>
/// <para>
/// Exactly two values are expected: the <see cref="DateTime"/> first,
/// and second either a <see cref="TimeZoneInfo"/>, whose offset at that time is displayed,
/// or a <see cref="string"/>, which is returned followed by the formatted date.
/// </para>
/// </remarks>
public class UtcOffsetDisplayConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is null)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values.Length != 2)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values[0] is not DateTime instant)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values[1] is String prefix)
        {
            return $"{prefix}{instant:yyyy-MM-dd}";
        }
        else if (values[1] is not TimeZoneInfo timeZone || timeZone is null)
        {
            return DependencyProperty.UnsetValue;
        }
        else
        {
            // The offset is computed for this instant, so a zone with daylight saving shows a
            // different offset in summer than in winter.
            return timeZone.GetDisplayUtcOffset(instant);
        }
    }
}

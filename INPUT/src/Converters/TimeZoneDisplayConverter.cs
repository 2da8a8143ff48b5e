using System.Globalization;
using System.Windows;
using INPUT.CommandLine;
using INPUT.Localization;
using INPUT.Lib;

namespace INPUT.Converters;

/// <summary>
/// Converts a time zone and a reference <see cref="DateTime"/> to a display string for that time zone.
/// </summary>
/// <remarks>
/// <para>
/// Exactly two values are expected: the <see cref="TimeZoneInfo"/> first and the <see cref="DateTime"/> second.
/// The time is converted into the time zone before it is used.
/// </para>
/// <para>
/// Without a format parameter the display string of the time zone is returned.
/// A format parameter is used as a composite format for the display string,
/// or, when <see cref="UseDateTimeFormat"/> is set, as the format of the converted time.
/// </para>
/// </remarks>
public class TimeZoneDisplayConverter : MarkupMultiValueConverter
{
    public bool UseDateTimeFormat { get; set; } = false;

    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Both locals are assigned only in the final branch.
        string parameterString = default!;
        string? timeZoneDisplayString = default;
        if (values is null)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values.Length != 2)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values[0] is not TimeZoneInfo timeZone || timeZone is null)
        {
            return DependencyProperty.UnsetValue;
        }
        else if (values[1] is not DateTime sampleTime)
        {
            return DependencyProperty.UnsetValue;
        }
        else
        {
            // ToUniversalTime treats an Unspecified kind as local time. The result is then
            // expressed in the target zone, so the display reflects that zone's offset at that
            // instant, including daylight saving.
            sampleTime = TimeZoneInfo.ConvertTime(sampleTime.ToUniversalTime(), timeZone);
            timeZoneDisplayString = timeZone.GetDisplayString(sampleTime);
            parameterString = parameter as string;

            if (!string.IsNullOrWhiteSpace(parameterString))
            {
                // When UseDateTimeFormat is set, the parameter is a date format such as "HH:mm",
                // applied to the converted time in the binding culture.
                if (UseDateTimeFormat)
                {
                    return sampleTime.ToString(parameterString, culture);
                }
                // Otherwise the parameter is a composite format, and {0} receives the zone display
                // string.
                return string.Format(culture, parameterString, timeZoneDisplayString);
            }
            return timeZoneDisplayString;
        }
    }
}

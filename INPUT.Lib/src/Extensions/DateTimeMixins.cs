/*
 * Builds culture-dependent date-time patterns with millisecond precision, cuts DateTime values
 * down to chosen components, and relabels a value's Kind without converting its clock time. The
 * pattern properties read the current culture on every access, while ToNorderioLongDateTimeString
 * builds the same pattern from a given culture.
 */
using System.Globalization;

namespace INPUT.Lib.Extensions;

public static class DateTimeMixins
{
    public static string NorderioLongTimePattern
    {
        get
        {
            // The fraction uses the number decimal separator, so a culture whose separator is ","
            // gives "HH:mm:ss,fff".
            return "HH:mm:ss" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "fff";
        }
    }

    public static string NorderioLongDateTimePattern
    {
        get
        {
            return DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + NorderioLongTimePattern;
        }
    }

    public static DateTime TrimTo(this DateTime dateTime, DateTimeParts part)
    {
        bool HasFlag(DateTimeParts flag)
        {
            return (part & flag) == flag;
        }

        // Parts that are not flagged become 0, so part must include Year, Month and Day, because
        // DateTime rejects a zero year, month or day. For example, Year|Month|Day|Hour applied to
        // 14:37:22.500 gives 14:00:00.000 on the same date.
        var year = HasFlag(DateTimeParts.Year) ? dateTime.Year : 0;
        var month = HasFlag(DateTimeParts.Month) ? dateTime.Month : 0;
        var day = HasFlag(DateTimeParts.Day) ? dateTime.Day : 0;
        var hour = HasFlag(DateTimeParts.Hour) ? dateTime.Hour : 0;
        var minute = HasFlag(DateTimeParts.Minute) ? dateTime.Minute : 0;
        var second = HasFlag(DateTimeParts.Second) ? dateTime.Second : 0;
        var millisecond = HasFlag(DateTimeParts.Millisecond) ? dateTime.Millisecond : 0;

        return new DateTime(year, month, day, hour, minute, second, millisecond, dateTime.Kind);
    }

    public static DateTime AsLocal(this DateTime dateTime)
    {
        // Only Kind changes and the clock time is kept, with no time zone conversion. Ticks finer
        // than a millisecond are dropped.
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, DateTimeKind.Local);
    }

    public static DateTime AsUniversalTime(this DateTime dateTime)
    {
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, DateTimeKind.Utc);
    }

    public static string ToNorderioLongDateTimeString(this DateTime dateTime, CultureInfo? culture = null)
    {
        if (culture is null)
        {
            culture = CultureInfo.CurrentCulture;
        }

        // Same pattern as NorderioLongDateTimePattern, but taken from culture rather than the current
        // culture.
        var longDateTimeFormat = culture.DateTimeFormat.ShortDatePattern + " HH:mm:ss" + culture.NumberFormat.NumberDecimalSeparator + "fff";

        return dateTime.ToString(longDateTimeFormat, culture);
    }
}

/*
 * Computes the calendar difference between two DateTimes as years, months, days, hours, minutes,
 * seconds and milliseconds, then writes the largest non-zero units as text with Humanizer's
 * formatter for the given culture. The two dates can be passed in either order, because the later
 * one is always treated as the end.
 */
using Humanizer;

using System;
using System.Globalization;
using System.Linq;

namespace INPUT.Extensions;

public static class DateTimeOffsetMixins
{
    /// <summary>
    /// Each field is subtracted on its own, negative fields borrow from the next larger unit, and
    /// then only the first `precision` non-zero units are formatted, starting from years.
    /// </summary>
    public static string HumanizeOffsetRelativeTo(
        this System.DateTime startDate
        , System.DateTime endDate
        , int precision = 1
        , System.Globalization.CultureInfo? culture = null
        , string? collectionSeparator = ", "
        , bool toWords = false
    )
    {
        if (endDate < startDate)
            (endDate, startDate) = (startDate, endDate);

        // These differences can be negative. For Jan 31 10:00 to Feb 1 09:00 in the same year,
        // months is 1, days is -30 and hours is -1. The borrows below turn this into 23 hours.
        var years = endDate.Year - startDate.Year;
        var months = endDate.Month - startDate.Month;
        var days = endDate.Day - startDate.Day;
        var hours = endDate.Hour - startDate.Hour;
        var minutes = endDate.Minute - startDate.Minute;
        var seconds = endDate.Second - startDate.Second;
        var milliseconds = endDate.Millisecond - startDate.Millisecond;

        //if timescales went negative - bump next highest unit and add time remaining to be non-negative again
        // Smaller units borrow first, so a unit that a borrow takes below zero borrows in turn. Each
        // uses a fixed size: 1000 ms, 60 seconds, 60 minutes, 24 hours.
        if (milliseconds < 0)
        {
            seconds--;
            milliseconds += 1000;
        }

        if (seconds < 0)
        {
            minutes--;

            seconds += 60;
        }
        if (minutes < 0)
        {
            hours--;
            minutes += 60;
        }
        if (hours < 0)
        {
            days--;
            hours += 24;
        }
        if (days < 0)
        {
            months--;
            // After the decrement, `years*12+months` counts whole months from the start month, so
            // this is the month just before the end month. In the example it is January, and its
            // 31 days take days from -31 to 0.
            var monthStart = new DateTime(startDate.Year, startDate.Month, 1).AddMonths(years * 12 + months);
            days += DateTime.DaysInMonth(monthStart.Year, monthStart.Month);
        }
        // Because the dates were swapped to keep end after start, this year borrow cannot make
        // years negative.
        if (months < 0)
        {
            months += 12;
            years--;
        }

        var formatter = Humanizer.Configurator.Formatters.ResolveForCulture(culture);

        var components = new (TimeUnit TimeUnit, int Value)[]
        {
            (TimeUnit.Year,years),
            (TimeUnit.Month,months),
            (TimeUnit.Day,days),
            (TimeUnit.Hour,hours),
            (TimeUnit.Minute,minutes),
            (TimeUnit.Second,seconds),
            (TimeUnit.Millisecond,milliseconds)
        };

        // Zero units are dropped before Take, so precision counts only non-zero units. For
        // example, 3 months and 5 hours with precision 2 gives both, and a precision of 0 gives an
        // empty result.
        var nonZeroParts = components.Where(item => item.Value > 0)
            .Take(precision)
            .Select(item => formatter.TimeSpanHumanize(item.TimeUnit, item.Value, toWords))
            .ToArray();

        // A null separator makes Humanizer's collection formatting join the parts instead.
        return collectionSeparator != null ? string.Join(collectionSeparator, nonZeroParts) : nonZeroParts.Humanize();
    }
}

/*
 * Markup extension that yields an input mask string, made of a date part and a time part joined by
 * ":". The date part comes from the current culture's short date pattern. That pattern is widened
 * to four-digit years and two-digit months, and its separator is swapped for the invariant one.
 * The time part is fixed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Markup;

namespace INPUT.Controls;

public class DateTimePickerMask : MarkupExtension
{
    public bool HasDate { get; set; } = true;

    public bool HasTime { get; set; } = true;

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // For a culture with pattern "d.M.yy" and separator ".", both flags give
        // "d/MM/yyyy:HH:mm:ss". With both flags false, the result is an empty string.
        return string.Join(":", Split());
    }

    private IEnumerable<string> Split()
    {
        if (HasDate)
        {
            yield return GetNORDERIODateMask();
        }

        if (HasTime)
        {
            yield return GetNorderioHoursMask();
        }

        static string GetNORDERIODateMask()
        {
            // Unlike the picker's constructor, this leaves single "d" day tokens unchanged.
            var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            var shortDatePattern = dateTimeFormat.ShortDatePattern;

            // Normalize Year
            string currentMask = Regex.Replace(shortDatePattern, @"(?<![Yy])y+(?![Yy])", "yyyy");

            // Normalize month
            currentMask = Regex.Replace(currentMask, @"(?<![dM])M(?!M)", "MM");

            // Normalize date separator
            return Regex.Replace(currentMask, Regex.Escape(dateTimeFormat.DateSeparator), CultureInfo.InvariantCulture.DateTimeFormat.DateSeparator);
        }

        // Seconds are included here, even though the picker's time box formats only hours and
        // minutes.
        static string GetNorderioHoursMask()
        {
            return "HH:mm:ss";
        }
    }
}

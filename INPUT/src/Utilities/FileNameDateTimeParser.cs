using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace INPUT.Utilities;

/// <summary>
/// Extracts a capture timestamp from a filename.
///
/// Recognised patterns — the digits must not be adjacent to further digits:
///
///   20230420_193519_2.mp4         → 2023-04-20 19:35:19
///   20230420-193519-2.mp4         → same as above with hyphen
///   20111020-104836.mp4           → 2011-10-20 10:48:36
///   20120912_064347_2_12_33.mp4   → 2012-09-12 06:43:47   (trailing tags ignored)
///   20150101120000.mp4            → 2015-01-01 12:00:00   (no separator between date/time)
/// </summary>
public static partial class FileNameDateTimeParser
{
    // YYYYMMDD_HHMMSS or YYYYMMDD-HHMMSS.
    [GeneratedRegex(@"(?<!\d)(\d{8})[_-](\d{6})(?!\d)", RegexOptions.CultureInvariant)]
    private static partial Regex SeparatedPattern();

    // 14-contiguous format: YYYYMMDDHHMMSS with no separator.
    [GeneratedRegex(@"(?<!\d)(\d{14})(?!\d)", RegexOptions.CultureInvariant)]
    private static partial Regex ContiguousPattern();

    // Try to extract a date from a filename. Returns null if we could not.
    public static DateTime? TryParse(string fileName)
    {
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return null;
        }

        string stem = Path.GetFileNameWithoutExtension(fileName);

        // The separated form is tried first. If its digits do not make a valid date, the
        // contiguous form is tried next.
        var match = SeparatedPattern().Match(stem);
        // Example: "20231340_101010" matches here but month 13 fails TryBuild, so the contiguous
        // pattern is tried next.
        if (match.Success)
        {
            if (TryBuild(match.Groups[1].ValueSpan, match.Groups[2].ValueSpan) is { } dt)
            {
                return dt;
            }
        }

        match = ContiguousPattern().Match(stem);
        if (!match.Success)
        {
            return null;
        }

        var digits = match.Groups[1].ValueSpan;
        // The 14 digits are split 8 and 6. For example, "20150101120000" gives "20150101" and
        // "120000".
        return TryBuild(digits.Slice(0, 8), digits.Slice(8, 6));
    }

    private static System.Nullable<System.DateTime> TryBuild(
        ReadOnlySpan<char> datePart, ReadOnlySpan<char> timePart)
    {
        // The 15 characters are 8 date digits, one '_' and 6 time digits, matching the
        // "yyyyMMdd_HHmmss" format.
        Span<char> combined = stackalloc char[15];
        datePart.CopyTo(combined);
        combined[8] = '_';
        timePart.CopyTo(combined.Slice(9));

        if (DateTime.TryParseExact(
                combined,
                "yyyyMMdd_HHmmss",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var dt))
        {
            // The file name carries no time zone, so the result is left with an unspecified kind
            // rather than local or UTC.
            return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
        }

        return null;
    }
}

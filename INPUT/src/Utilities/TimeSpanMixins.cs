using System.Globalization;

namespace INPUT.Utilities;

/// <summary>
/// <a href="https://stackoverflow.com/a/25822216/2028674">Convert string to TimeSpan using a custom format</a>
/// </summary>
public static class TimeSpanMixins
{
  /// <summary>
  /// Built once from the culture current at first use; a later culture change does not alter the
  /// separator. The separator is escaped, as a custom TimeSpan format takes no bare literal.
  /// </summary>
  private static string OffsetFormat { get; }
    = $@"d\.hh\:mm\:ss\{NumberFormatInfo.CurrentInfo.NumberDecimalSeparator}ff";

  public static string ToDayHourMonthSecondsMillisecondsString( this TimeSpan timeSpan )
  {
    // The custom format has no sign of its own, so negative spans get an escaped negative sign as
    // a literal prefix.
    string prefix = timeSpan < TimeSpan.Zero
      ? $@"\{CultureInfo.CurrentCulture.NumberFormat.NegativeSign}"
      : string.Empty;

    return timeSpan.ToString( $"{prefix}{OffsetFormat}", CultureInfo.CurrentCulture );
  }

  public static bool TryParseExactDayHourMonthSecondsMilliseconds( this string str, out TimeSpan timeSpan )
  {
    if (string.IsNullOrWhiteSpace( str ))
    {
      timeSpan = TimeSpan.Zero;
      return false;
    }

    // Falls back to the general culture-aware parse when the exact format does not match.
    return TimeSpan.TryParseExact( str, OffsetFormat, CultureInfo.CurrentCulture, out timeSpan )
      || TimeSpan.TryParse( str, CultureInfo.CurrentCulture, out timeSpan );
  }
}

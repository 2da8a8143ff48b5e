using System.Globalization;

namespace INPUT.Localization;

public static class TimeZoneInfoMixins
{
    extension(TimeZoneInfo timeZoneInfo)
    {
        // During daylight time shows DaylightName; otherwise the zone Id, never StandardName.
        public string GetDisplayString(DateTime dateTime)
        {
            if (timeZoneInfo.SupportsDaylightSavingTime && timeZoneInfo.IsDaylightSavingTime(dateTime))
            {
                return $"{timeZoneInfo.DaylightName} ({timeZoneInfo.GetUtcOffsetString(dateTime)})";
            }

            return $"{timeZoneInfo.Id} ({timeZoneInfo.GetUtcOffsetString(dateTime)})";
        }

        // Example: for UTC+02:00 yields "(UTC 02+00)" with that Id and an invariant-culture sign.
        public string GetDisplayUtcOffset(DateTime dateTime) => $"({TimeZoneInfo.Utc.Id} {timeZoneInfo.GetUtcOffsetString(dateTime)})";

        // The "hh" specifier drops the sign, so the culture's sign is inserted as a literal
        // between hours and minutes; for a -05:30 offset this gives "05-30".
        private string GetUtcOffsetString(DateTime dateTime)
        {
            var utcOffset = timeZoneInfo.GetUtcOffset(dateTime);
            if (utcOffset < TimeSpan.Zero)
            {
                return utcOffset.ToString(@"hh\" + CultureInfo.CurrentCulture.NumberFormat.NegativeSign + @"mm", CultureInfo.InvariantCulture);
            }

            return utcOffset.ToString(@"hh\" + CultureInfo.CurrentCulture.NumberFormat.PositiveSign + @"mm", CultureInfo.InvariantCulture);
        }
    }
}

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

        // Example: for UTC+02:00 yields "(UTC +02:00)" with that Id and the current culture's sign.
        public string GetDisplayUtcOffset(DateTime dateTime) => $"({TimeZoneInfo.Utc.Id} {timeZoneInfo.GetUtcOffsetString(dateTime)})";

        // The "hh" specifier drops the sign, so the culture's sign is prepended
        // before the hours; for a -05:30 offset this gives "-05:30".
        private string GetUtcOffsetString(DateTime dateTime)
        {
            var utcOffset = timeZoneInfo.GetUtcOffset(dateTime);
            if (utcOffset < TimeSpan.Zero)
            {
                return CultureInfo.CurrentCulture.NumberFormat.NegativeSign + utcOffset.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
            }

            return CultureInfo.CurrentCulture.NumberFormat.PositiveSign + utcOffset.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
        }
    }
}

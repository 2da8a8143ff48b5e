/*
 * A time zone provider that reports UTC, regardless of the machine's local zone.
 */
namespace INPUT.Lib.FileList;
public class UtcTimeZoneProvider : ITimeZoneProvider {
    public TimeZoneInfo Current => TimeZoneInfo.Utc;
}

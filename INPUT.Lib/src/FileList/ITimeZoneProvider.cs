/*
 * Supplies the time zone treated as current, as a TimeZoneInfo.
 */
namespace INPUT.Lib.FileList;

public interface ITimeZoneProvider
{
    TimeZoneInfo Current { get; }
}

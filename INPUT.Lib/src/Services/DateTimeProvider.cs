/*
 * Passes the system clock's local time, local date and UTC time through IDateTimeProvider.
 */
namespace INPUT.Lib.Services;

public class DateTimeProvider : IDateTimeProvider
{
    public DateTime Now => DateTime.Now;
    public DateTime Today => DateTime.Today;
    public DateTime UtcNow => DateTime.UtcNow;
}

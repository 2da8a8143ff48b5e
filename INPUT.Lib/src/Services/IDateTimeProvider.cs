/*
 * Reads local time, local date and UTC time through an interface rather than directly from
 * DateTime.
 */
namespace INPUT.Lib.Services;

public interface IDateTimeProvider
{
    DateTime Now { get; }

    DateTime Today { get; }

    DateTime UtcNow { get; }
}

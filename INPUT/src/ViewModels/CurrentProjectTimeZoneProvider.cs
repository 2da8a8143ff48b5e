/*
 * Gives the current project's user time zone, falling back to the machine's local zone; each read
 * of Current calls the delegate again, so it follows whichever project is current then.
 */
using INPUT.Lib.FileList;
using INPUT.Projects;

namespace INPUT.ViewModels;

/// <summary>
/// Returns the project's user timezone
/// </summary>
public class CurrentProjectTimeZoneProvider(Func<ProjectViewModel?> getCurrentProject) : ITimeZoneProvider
{
    private Func<ProjectViewModel?> GetCurrentProject { get; } = getCurrentProject ??
        throw new ArgumentNullException(nameof(getCurrentProject));

    /// <inheritdoc />
    public TimeZoneInfo Current
    {
        get
        {
            // A null project or a null or empty id skips the lookup.
            if (GetCurrentProject.Invoke() is { } project
                && project.UserTimeZoneId is { Length: > 0 } userTimeZoneId)
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(userTimeZoneId);
                }
                catch (TimeZoneNotFoundException)
                {

                }
            }

            // Also reached when the id names no zone on this system, since that exception is
            // swallowed.
            return TimeZoneInfo.Local;
        }
    }
}

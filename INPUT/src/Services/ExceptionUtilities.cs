using INPUT.Common.Telemetry;
using INPUT.Lib;

namespace INPUT.Services;

/// <summary>
/// Handling for exceptions caught in command handlers.
/// </summary>
internal static class ExceptionUtilities
{
    /// <summary>
    /// Reports the exception to the app's telemetry.
    /// </summary>
    public static void HandleException(Exception exception)
    {
        Locator.GetService<ITelemetry>()?.TrackException(exception);
    }
}

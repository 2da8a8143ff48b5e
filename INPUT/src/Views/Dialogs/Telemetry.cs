namespace INPUT.Views.Dialogs;

/// <summary>
/// Exception filter for the dialogs' event handlers.
/// </summary>
internal static class Telemetry
{
    /// <summary>
    /// Reports the exception to the app's telemetry and returns true, so the filtered catch handles it.
    /// </summary>
    public static bool Exception(Exception exception)
    {
        Services.ExceptionUtilities.HandleException(exception);
        return true;
    }
}

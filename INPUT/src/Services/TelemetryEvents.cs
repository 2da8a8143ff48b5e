namespace INPUT.Services;

/// <summary>
/// Names of the telemetry events the app tracks.
/// </summary>
public static class TelemetryEvents
{
    /// <summary>
    /// Each value matches its constant name. Changing a value changes the event name that is
    /// reported, not just the code symbol.
    /// </summary>
    public const string CaseListDownload = "CaseListDownload";
    public const string GeneratePdfStart = "GeneratePdfStart";
    public const string CameraMatchLoadData = "CameraMatchLoadData";
    public const string CameraMatchPickLines = "CameraMatchPickLines";
    public const string CameraMatchPickPoints = "CameraMatchPickPoints";
    public const string CameraMatchCrop = "CameraMatchCrop";
    public const string SaveCameraMatchButtonClicked = "SaveCameraMatchButtonClicked";
}

namespace INPUT.Services;

/// <summary>
/// Names of the telemetry events the app tracks.
/// </summary>
public static class TelemetryEvents
{
    public const string CaseListDownload = "CaseListDownload";
    public const string GeneratePdfStart = "GeneratePdfStart";
}

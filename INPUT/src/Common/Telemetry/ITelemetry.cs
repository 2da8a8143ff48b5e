namespace INPUT.Common.Telemetry;

/// <summary>
/// The app's telemetry: pages, events and exceptions, tagged with the licence and user.
/// </summary>
public interface ITelemetry
{
    void TrackPageView(string pageName);
    void TrackEvent(string eventName, IDictionary<string, string>? properties = null, string? description = null);
    void TrackException(Exception e);
    void SetLicenseCode(string licenseCode);
    void SetLicenseProductName(string licenseProductName);
    void SetUserId(string userId);
    /// <summary>
    /// Only the three TelemetryProperty keys can be set this way. The value may be null.
    /// </summary>
    void SetProperty(TelemetryProperty property, string? value);
    void SetClientWithInstrumentationKey(string instrumentationKey);
}

public enum TelemetryProperty
{
    DeviceModel,
    DeviceType,
    ReleaseType,
}

/// <summary>
/// These are the page names passed to TrackPageView, and each one starts with a slash.
/// </summary>
public static class PageViews
{
    public const string CameraMatching = "/Camera Matching";
    public const string Hotkeys = "/Hotkeys";
    public const string Report = "/Report";
    public const string VersionNotes = "/Version Notes";
}

namespace INPUT.Properties;

/// <summary>
/// The top-level configuration keys the legacy settings are carried over to.
/// </summary>
public class AppSettings
{
    public string? ArcGISAPIKey { get; set; }

    public string? LocationAPIKey { get; set; }
}

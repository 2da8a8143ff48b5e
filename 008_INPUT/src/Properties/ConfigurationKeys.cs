namespace INPUT.Properties;

/// <summary>
/// Configuration keys read directly from IConfiguration.
/// </summary>
public static class ConfigurationKeys
{
    public const string ArcGisApiKey = "ArcGIS:ApiKey";

    public const string ArcGisLicenseKey = "ArcGIS:LicenseKey";
}

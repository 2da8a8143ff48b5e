namespace INPUT.Properties;

/// <summary>
/// Configuration keys read directly from IConfiguration; the API key is the one the legacy settings source
/// carries over.
/// </summary>
public static class ConfigurationKeys
{
    public const string ArcGisApiKey = "ArcGISAPIKey";

    public const string ArcGisLicenseKey = "ArcGISLicenseKey";
}

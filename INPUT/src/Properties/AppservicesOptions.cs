namespace INPUT.Properties;

/// <summary>
/// The base settings that ship inside the executable.
/// </summary>
public static class AppservicesOptions
{
    /// <summary>
    /// Manifest name of the embedded appsettings.json that the host reads first.
    /// </summary>
    public const string RelativePath = "INPUT.Properties.appsettings.json";
}

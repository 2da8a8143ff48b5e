namespace INPUT.Services;

/// <summary>
/// Names of the files the app keeps in its common app-data folder for encrypted content.
/// </summary>
internal static class SecureStorageService
{
    /// <summary>
    /// The file name used before the hardware id file was named after the volume id.
    /// </summary>
    public const string HardwareIdFileName = "HardwareId.txt";
}

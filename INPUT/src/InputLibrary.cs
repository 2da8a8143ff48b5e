namespace INPUT;

/// <summary>
/// File kinds the app keeps in its library folders.
/// </summary>
internal static class InputLibrary
{
    public const string LicenseFileExtension = ".lic";
}

namespace INPUT.Diagnostics;

/// <summary>
/// Fixed names the app looks for on disk.
/// </summary>
internal static class Constants
{
    public static class Licensing
    {
        /// <summary>The search pattern licence files are found by.</summary>
        public const string LicenseFilename = "*" + InputLibrary.LicenseFileExtension;
    }
}

namespace INPUT.Localization;

/// <summary>
/// Looks up the app's strings that are kept under GUID keys in a hidden table.
/// </summary>
public static class LocalizationExtension
{
    public static string Local(string key) => throw new NotSupportedException("the hidden string table is not part of the source");
}

namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// File extensions (without the dot) offered by the licence manager's file pickers.
/// </summary>
internal static class FileFilters
{
    public const string LICENSE = "lic";
    public const string TEXT = "txt";
}

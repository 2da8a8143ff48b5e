namespace INPUT.ViewModels.FileList;

/// <summary>
/// Message indicating that the filtered groups collection has been updated.
/// </summary>
public record FilteredGroupsChanged;

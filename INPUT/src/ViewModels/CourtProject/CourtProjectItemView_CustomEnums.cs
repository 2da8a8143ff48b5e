/*
 * Choices for a court project: which items to include (all or only the selected ones) and whether
 * to package them as a zip or a folder.
 */
namespace INPUT.ViewModels.CourtProject;

public enum CountProjectSelection
{
    SelectAll,
    Selected,
}

public enum CountProjectType
{
    Zip,
    Folder,
}

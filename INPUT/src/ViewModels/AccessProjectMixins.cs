using INPUT.Projects;

namespace INPUT.ViewModels;

/// <summary>
/// Questions the main window asks about the open project; a null project answers no to each.
/// </summary>
internal static class AccessProjectMixins
{
    public static bool HasProject(ProjectViewModel? project) => project is not null;

    /// <summary>A project that has never been saved to a file.</summary>
    public static bool IsIncomplete(ProjectViewModel? project) => project is not null && string.IsNullOrEmpty(project.ProjectFilePath);

    /// <summary>A project that has a file to be saved to.</summary>
    public static bool IsSet(ProjectViewModel? project) => !string.IsNullOrEmpty(project?.ProjectFilePath);

    public static bool HasItems(ProjectViewModel? project) => project?.FileGroups?.Any(group => group.Children.Count > 0) == true;

    public static bool IsModified(ProjectViewModel? project) => project?.IsModified == true;
}

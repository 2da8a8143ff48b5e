using INPUT.Projects;

namespace INPUT.Messages;

/// <summary>
/// Message indicating that a project has finished loading.
/// </summary>
public class ProjectLoadedMessage
{
    /// <summary>
    /// Gets the project that was loaded.
    /// </summary>
    public ProjectViewModel Project
    {
        get;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to clear the existing file list in the viewer.
    /// </summary>
    /// <value>
    /// <see langword="true"/> to clear the file list; <see langword="false"/> to leave the file list unchanged. The default is <see langword="true"/>.
    /// </value>
    public bool ClearFileList
    {
        // Settable by senders after construction; left untouched it is true, so the viewer's file
        // list gets cleared.
        get;
        set;
    } = true;

    public ProjectLoadedMessage(ProjectViewModel project)
    {
        // A null project is rejected here, so handlers can read Project without a null check; it
        // has no setter, so it stays the project given at construction.
        ArgumentNullException.ThrowIfNull(project, nameof(project));

        Project = project;
    }
}

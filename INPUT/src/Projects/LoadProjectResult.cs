using System.Text.Json.Serialization;
using INPUT.Models;

namespace INPUT.Projects;

/// <summary>
/// Loads a project with status messages.
/// </summary>
public class LoadProjectResult
{
    /// <summary>
    /// Custructs a <see cref="LoadProjectResult"/> object.
    /// </summary>
    /// <param name="project">A project view model, could be a <see cref="DefaultProjectViewModel"/>. </param>
    /// <param name="messages">Informational or error messages about the project.</param>
    public LoadProjectResult(
            ProjectViewModel project,
            IEnumerable<Message> messages)
    {
        Project = project;

        // Duplicate messages are dropped by text alone, keeping the first occurrence, so two
        // messages with equal text but different severities collapse to the first one's severity.
        List<Message> allMessages = [];
        // A null messages argument gives an empty list rather than throwing.
        allMessages.AddRange(messages?.DistinctBy(x => x.Text) ?? []);
        Messages = [.. allMessages];
    }

    /// <summary>
    /// Gets the default or recorded project.
    /// </summary>
    public ProjectViewModel Project { get; }

    /// <summary>
    /// Gets any informational messages to show the user relating to the project load.
    /// </summary>
    public IReadOnlyList<Message> Messages { get; }
}

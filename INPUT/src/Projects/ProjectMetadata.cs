namespace INPUT.Projects;

/// <summary>
/// One named value saved with a project about one of its items (Key), e.g. a file's path relative
/// to the project file.
/// </summary>
public class ProjectMetadata
{
    public object? Key { get; set; }

    public string? Name { get; set; }

    public object? Value { get; set; }
}

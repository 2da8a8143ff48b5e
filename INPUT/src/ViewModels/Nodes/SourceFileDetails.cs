namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Where a file group's files came from. Two groups match only when they share the same details.
/// </summary>
public sealed class SourceFileDetails
{
}

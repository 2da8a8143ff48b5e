namespace INPUT.ViewModels;

/// <summary>
/// A node shown in a list under a display name.
/// </summary>
public interface INodeViewModel
{
    string DisplayName { get; }
}

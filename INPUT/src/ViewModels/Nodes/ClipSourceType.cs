namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Where a file node's clip came from, recorded in its metadata under <see cref="FileInputNode.Source"/>'s name.
/// </summary>
public enum ClipSourceType
{
    AWARELink,
}

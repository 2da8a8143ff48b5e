namespace INPUT.ViewModels.Nodes;

/// <summary>Carries the FileGroupInputNode whose child nodes have changed.</summary>
public record GroupChildrenChangedMessage(FileGroupInputNode GroupNode);

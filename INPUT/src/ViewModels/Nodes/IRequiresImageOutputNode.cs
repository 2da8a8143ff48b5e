namespace INPUT.ViewModels.Nodes;

/// <summary>
/// A node whose outputs downstream must be image outputs (checked by the output node validator).
/// </summary>
public interface IRequiresImageOutputNode
{
}

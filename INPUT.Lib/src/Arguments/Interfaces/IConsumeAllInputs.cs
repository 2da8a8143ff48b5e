namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// Marks a node that takes every input of the graph, not one chain.
/// </summary>
public interface IConsumeAllInputs
{
}

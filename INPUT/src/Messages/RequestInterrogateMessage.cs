using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Message requesting to interrogate a node.
/// </summary>
public record RequestInterrogateMessage(BaseInputNode Node, bool IsResumeMode)
{
    /// <summary>
    /// Single-argument form for a plain request: resume mode off, and Paused keeps its default of
    /// false.
    /// </summary>
    public RequestInterrogateMessage(BaseInputNode Node) : this(Node, false) { }
    public bool Paused { get; init; }
}

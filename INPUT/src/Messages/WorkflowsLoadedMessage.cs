namespace INPUT.Messages;

/// <summary>
/// Represents a message informing that all workflows have been loaded.
/// </summary>
public record WorkflowsLoadedMessage;

namespace INPUT.Messages;

/// <summary>
/// Tells listeners that the file list selection was cleared.
/// </summary>
public record ClearSelectionMessage;

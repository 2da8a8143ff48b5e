namespace INPUT.Messages;

/// <summary>
/// Tells listeners that the open project has unsaved changes.
/// </summary>
public record ProjectIsDirtyMessage;

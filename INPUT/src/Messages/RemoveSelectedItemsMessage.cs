namespace INPUT.Messages;

/// <summary>
/// Asks the file list to remove its selected items.
/// </summary>
public record RemoveSelectedItemsMessage;

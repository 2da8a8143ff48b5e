namespace INPUT.Messages;

/// <summary>
/// Asks the file list to upload its selected items; ReplaceExisting replaces evidence already uploaded.
/// </summary>
public record UploadSelectedItemsMessage(bool ReplaceExisting = false);

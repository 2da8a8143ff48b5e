namespace INPUT.Messages;

/// <summary>
/// Let UI know it needs to use another method to export the metadata into a file
/// </summary>
public record ExportMetadataMessage : Lib.Messages.DeferrableMessage;

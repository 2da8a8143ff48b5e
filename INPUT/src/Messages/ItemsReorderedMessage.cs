namespace INPUT.Messages;

/// <summary>
/// Signals that tree reordering has taken place.
/// </summary>
internal record ItemsReorderedMessage;

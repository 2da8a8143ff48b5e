namespace INPUT.Messages;

/// <summary>
/// Tells listeners whether the sender is busy.
/// </summary>
public record WorkingMessage(bool IsWorking);

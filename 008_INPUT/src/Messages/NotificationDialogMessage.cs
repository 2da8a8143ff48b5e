namespace INPUT.Messages;

/// <summary>
/// Asks for a notification dialog that shows the message.
/// </summary>
public record NotificationDialogMessage(string Message);

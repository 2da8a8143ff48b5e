using CommunityToolkit.Mvvm.Messaging.Messages;

namespace INPUT.Messages;

/// <summary>
/// Message that is sent to request that a dialog with the given title and message be shown
/// </summary>
/// <param name="Title">The window title</param>
/// <param name="Message">The message</param>
public record ShowDialogMessage(string Title, string Message);

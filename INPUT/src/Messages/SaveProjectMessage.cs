using CommunityToolkit.Mvvm.Messaging.Messages;

namespace INPUT.Messages;

/// <summary>
/// Utility class for sending a simple message that we want the project to save itself
/// </summary>
public class SaveProjectMessage;

using CommunityToolkit.Mvvm.Messaging.Messages;

namespace INPUT.Messages;

/// <summary>
/// Message that is sent to various UI classes that need to respond to a seek position command
/// </summary>
internal record SeekToPositionMessage(TimeSpan? Offset);

using CommunityToolkit.Mvvm.Messaging.Messages;

using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Message that is used to request that the <see cref="TabType"/> be presented
/// </summary>
/// <param name="TabType">The tab to present</param>
public record RequestTabChangeMessage(Type TabType);

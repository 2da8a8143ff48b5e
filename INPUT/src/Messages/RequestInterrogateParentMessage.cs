using CommunityToolkit.Mvvm.Messaging.Messages;

using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Message that is used to request that a node be interrogated for its parent node
/// </summary>
/// <param name="InputNode">The node to be interrogated</param>
public record RequestInterrogateParentMessage(BaseInputNode InputNode);

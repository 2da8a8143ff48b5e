using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.ViewModels.Nodes;

namespace INPUT.Messages;

/// <summary>
/// Utility class for sending a single message that triggers proper creation of a <see cref="VfrLightboardNode"/>
/// </summary>
public class ResetVfrLightboardMessage;

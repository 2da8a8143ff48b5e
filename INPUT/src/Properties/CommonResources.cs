using System.Security.Principal;

namespace INPUT.Properties;

/// <summary>
/// Values shared by several parts of the app: strings kept in the app's resources, and well-known identities.
/// </summary>
internal static class CommonResources
{
    /// <summary>Every user of the machine (the world SID, whatever the system language calls it).</summary>
    public static SecurityIdentifier EveryOne { get; } = new(WellKnownSidType.WorldSid, null);

    public static string Workflow_OtherWorkflowsTitle => Resources.ResourceManager.GetString(nameof(Workflow_OtherWorkflowsTitle), Resources.Culture)!;

    public static string Workflow_OtherWorkflowTransitionLabel => Resources.ResourceManager.GetString(nameof(Workflow_OtherWorkflowTransitionLabel), Resources.Culture)!;
}

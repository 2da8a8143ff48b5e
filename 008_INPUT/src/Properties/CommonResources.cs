namespace INPUT.Properties;

/// <summary>
/// Strings shared by several views, kept in the app's resources.
/// </summary>
internal static class CommonResources
{
    public static string Workflow_OtherWorkflowsTitle => Resources.ResourceManager.GetString(nameof(Workflow_OtherWorkflowsTitle), Resources.Culture)!;

    public static string Workflow_OtherWorkflowTransitionLabel => Resources.ResourceManager.GetString(nameof(Workflow_OtherWorkflowTransitionLabel), Resources.Culture)!;
}

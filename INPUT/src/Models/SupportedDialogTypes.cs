namespace INPUT.Models;

/// <summary>
/// File extensions (without the dot) the open and save dialogs filter on.
/// </summary>
public static class SupportedDialogTypes
{
    /// <summary>A saved workflow, as the workflow library writes it.</summary>
    public const string Workflow = "workflow";

    /// <summary>A saved workflow, or a file naming one by its id.</summary>
    public const string WorkflowOrId = "workflow,id";
}

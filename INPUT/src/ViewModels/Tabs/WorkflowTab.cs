/*
 * Tabs of the workflow panel: filters, output and history, plus None.
 */
namespace INPUT.ViewModels.Tabs;

public enum WorkflowTab
{
    None,
    Filters,
    Output,
    History,
}

/*
 * Immutable message records for workflow actions: save-as with a name, load, clearing history, and
 * history events given either as node and output objects or as plain strings.
 */
using System.Collections.Generic;

using INPUT.Lib;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Workflows;
public record SaveAsWorkflowMessage(WorkflowViewModel Workflow, string Name);

public record RecordHistoryEventMessage
{
    /// <summary>
    /// Both lists default to empty, so a sender may leave either unset without readers meeting
    /// null.
    /// </summary>
    public IReadOnlyList<IOutputNode> Nodes { get; init; } = [];
    public IReadOnlyList<Lib.Execution.Steps.OutputData> Outputs { get; init; } = [];
}

public record SimpleHistoryEventMessage
{
    public string Name { get; init; } = string.Empty;
    public string Description { get; init; } = string.Empty;
    public IReadOnlyList<string> Outputs { get; init; } = [];
}
public record ClearHistoryMessage;

public record LoadWorkflowMessage(WorkflowViewModel Workflow);

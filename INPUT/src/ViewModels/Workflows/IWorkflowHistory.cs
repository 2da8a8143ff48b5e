/*
 * Workflow history: a list of events marked for JSON, recording of two kinds of message (one
 * awaited, one not), a flag for report generation, and an export call.
 */
using Newtonsoft.Json;

namespace INPUT.ViewModels.Workflows;

public interface IWorkflowHistory
{
    [JsonProperty]
    public IReadOnlyList<HistoryEvent> Events { get; set; }

    public bool IsGeneratingReports { get; }

    public Task Record(RecordHistoryEventMessage historyEvent);

    public void Record(SimpleHistoryEventMessage historyEvent);

    public Task Export();
}

/*
 * Decides whether a workflow can run by looking for output nodes under the file list, and reports
 * what the selected workflow contains as a telemetry event. The telemetry path collects node type
 * names and output descriptions, joins each list into one string, and sends both as event
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using INPUT.Lib.NodeData;
using OutputNode = INPUT.ViewModels.Nodes.OutputNode;

namespace INPUT.ViewModels.Tabs;

public partial class WorkflowTabViewModel
    : ObservableRecipient,
        IRecipient<WorkflowsLoadedMessage>,
        IRecipient<ProjectLoadedMessage>,
        IRecipient<LoadWorkflowMessage>,
        IRecipient<WorkflowPathsDroppedMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<DuplicateNodeMessage>,
        IRecipient<SaveAsWorkflowMessage>,
        IDiagramDataSource
{
    private bool CanExecuteWorkflow()
    {
        // Any stops at the first output node found among all descendants. Distinct drops repeated
        // node references before the type filter.
        return _FileList
            .GetAllDescendants()
            .SelectMany(x => x.GetOutputNodes())
            .Distinct()
            .OfType<IOutputNode>()
            .Any();
    }

    private void LogApplicationInsightsEvents()
    {
        ITelemetry t = Locator.GetRequiredService<ITelemetry>();

        // With no selected workflow both sequences are empty, so the event is still sent, with
        // empty property values.
        IEnumerable<BaseNode> nodes =
            SelectedWorkflow?.Nodes.OfType<BaseNode>() ?? Array.Empty<BaseNode>();
        List<string> nodeTypes = new List<string>();
        foreach (BaseNode node in nodes)
        {
            nodeTypes.Add(node.GetType().Name);
        }

        IEnumerable<OutputNode> outputNodes =
            SelectedWorkflow?.Nodes.OfType<OutputNode>() ?? Array.Empty<OutputNode>();
        List<string> outputs = new List<string>();
        foreach (OutputNode outputNode in outputNodes)
        {
            string description = outputNode.OutputCodec.GetDescription();
            // Standard output nodes, and codecs with no description, fall back to the description
            // on the node's type.
            if (string.IsNullOrEmpty(description) || outputNode is StandardOutputNode)
            {
                description = outputNode.GetType().GetDescription();
            }
            outputs.Add(description);
        }

        Dictionary<string, string> properties = new Dictionary<string, string>
        {
            { "UNREADABLE_KEY_1", string.Join("UNREADABLE_SEPARATOR", outputs) },
            { "UNREADABLE_KEY_2", string.Join("UNREADABLE_SEPARATOR", nodeTypes) },
        };

        t.TrackEvent("UNREADABLE_EVENT", properties, null);
    }
}

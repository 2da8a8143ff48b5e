/*
 * Picks the workflow the tab edits. SelectWorkflow sends built-in presets through
 * SetDefaultWorkflow, which selects a clone of the preset with blank output paths filled in from
 * settings; other workflows are selected as they are. Workflow and project load messages reset the
 * selection to the first built-in preset, and the visible lists hide workflows flagged
 * BelongToMacroblockAnalysis.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.Services.Workflows;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using OutputNode = INPUT.ViewModels.Nodes.OutputNode;

namespace INPUT.ViewModels.Tabs;

public partial class WorkflowTabViewModel :
	ObservableRecipient,
	IDiagramDataSource,
	IRecipient<WorkflowsLoadedMessage>,
	IRecipient<DuplicateNodeMessage>,
	IRecipient<ProjectLoadedMessage>,
	IRecipient<LoadWorkflowMessage>,
	IRecipient<WorkflowPathsDroppedMessage>,
	IRecipient<InputRemovedMessage>,
	IRecipient<SaveAsWorkflowMessage>
{
	[RelayCommand]
	private void SelectWorkflow(WorkflowViewModel workflow)
	{
		if (_WorkflowManager.GetBuiltInPresets().Any(w => w == workflow))
		{
			SetDefaultWorkflow(workflow);
		}
		else
		{
			SelectedWorkflow = workflow;
		}
	}

	private void AddWorkflows(List<WorkflowViewModel> imported)
	{
		if (imported != null)
		{
			if (imported.Count > 0)
			{
				// A null or empty list changes nothing; otherwise the first imported workflow
				// becomes selected.
				imported.ForEach(w => AllWorkflows.Add(w));
				SelectedWorkflow = imported[0];
			}
		}
	}

	void IRecipient<WorkflowsLoadedMessage>.Receive(WorkflowsLoadedMessage message)
	{
		// The default is selected before the lists are replaced from the workflow manager.
		SetDefaultWorkflow();
		AllWorkflows = _WorkflowManager.Workflows;
		_AllRecentlyUsedWorkflows = _WorkflowManager.RecentlyUsedWorkflows;

		// Flagged workflows stay in AllWorkflows but are left out of both visible lists.
		Workflows = new ObservableCollection<WorkflowViewModel>(AllWorkflows.Where(w => !w.BelongToMacroblockAnalysis));
		RecentlyUsedWorkflows = new ObservableCollection<WorkflowViewModel>(_AllRecentlyUsedWorkflows.Where(w => !w.BelongToMacroblockAnalysis));
	}

	void IRecipient<ProjectLoadedMessage>.Receive(ProjectLoadedMessage message)
	{
		SetDefaultWorkflow();
	}

	void IRecipient<LoadWorkflowMessage>.Receive(LoadWorkflowMessage message)
	{
		// A null message clears the selection.
		SelectedWorkflow = message is null ? null : message.Workflow;
	}

	private void SetDefaultWorkflow(WorkflowViewModel fromPreset = null)
	{
		// First throws if there are no built-in presets.
		fromPreset ??= _WorkflowManager.GetBuiltInPresets().First();

		if (fromPreset?.Clone() is WorkflowViewModel workflow)
		{
			// The copy keeps the preset's PersistenceId.
			workflow.PersistenceId = fromPreset.PersistenceId;

			(string defaultOutputDirectory, string defaultOutputFileName) = (_Settings.CurrentValue.DefaultOutputDirectory, _Settings.CurrentValue.DefaultOutputFileName);

			// Both settings must be non-blank; on Windows, "C:\out" and "a.mp4" combine to
			// "C:\out\a.mp4".
			if (!string.IsNullOrWhiteSpace(defaultOutputDirectory) && !string.IsNullOrWhiteSpace(defaultOutputFileName))
			{
				string localOutputPath = Path.Combine(defaultOutputDirectory, defaultOutputFileName);

				foreach (OutputNode outNode in workflow.Nodes.OfType<OutputNode>())
				{
					// Output nodes that already have a path keep it.
					if (string.IsNullOrWhiteSpace(outNode.OutputPath))
					{
						outNode.OutputPath = localOutputPath;
					}
				}
			}

			// If Clone does not return a WorkflowViewModel, the selection stays unchanged.
			SelectedWorkflow = workflow;
		}
	}
}

/*
 * Keeps the in-memory list of recorded workflow runs and lets the user export, delete, rename,
 * reload or save them as presets. The two Record overloads build HistoryEvent entries from
 * incoming messages; node graphs are serialized and deserialized first, so the event holds its own
 * node instances rather than the caller's. Each CollectionChanged raised by _Events sends a
 * ProjectItemChangedMessage. The messenger delivers ClearHistoryMessage and HistoryEventProcessed
 * to this class. Events are replaced with `with` copies rather than edited in place, so lookups
 * that must find one exact entry compare by reference.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.Services.Workflows.History;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using static INPUT.ViewModels.Dialogs.PdfOutputViewModel;
using System.IO;

namespace INPUT.ViewModels.Workflows;

public partial class WorkflowHistoryViewModel : ObservableRecipient, IWorkflowHistory, IRecipient<ClearHistoryMessage>, IRecipient<HistoryEventProcessed>
{
	private readonly ISerializer _Serializer;
	private readonly IDialogService _DialogService;
	private readonly ILocalizer _StringLocalizer;
	private readonly IHistoryReportGenerator _ReportGenerator;
	private readonly ILogger<WorkflowHistoryViewModel> _Logger;
	private readonly Func<ExportHistoryJob> _ExportHistoryJobFactory;
	private readonly Func<DialogData, PdfOutputViewModel> _PdfOutputDialog;
	private readonly IOptionsMonitor<WorkflowOptions> _WorkflowOptions;
	private readonly IFeatureToggle _FeatureToggle;
	private readonly IHistoryEventHashCalculator _HashCalculator;
	/// <summary>
	/// Only the removal in DeleteSelected takes this lock.
	/// </summary>
	private readonly Lock _SyncLock = new();
	private readonly ConcurrentCollection<HistoryEvent> _Events = [];
	[ObservableProperty]
	private bool _IsGeneratingReports;

	public IReadOnlyList<HistoryEvent> Events => _Events;

#pragma warning disable CA1033 // Interface methods should be callable by child types
	/// <summary>
	/// The interface setter swaps the whole contents of the existing collection instead of
	/// assigning a new list, so the CollectionChanged subscription made in the constructor keeps
	/// working.
	/// </summary>
	IReadOnlyList<HistoryEvent> IWorkflowHistory.Events
#pragma warning restore CA1033 // Interface methods should be callable by child types
	{
		get => Events;
		set => _Events.ReplaceAll(value);
	}

	public WorkflowHistoryViewModel(IMessenger messenger,
		ISerializer serializer,
		IDialogService dialogService,
		ILocalizer stringLocalizer,
		IHistoryReportGenerator reportGenerator,
		IFeatureToggle featureToggle,
		IHistoryEventHashCalculator hashCalculator,
		ILogger<WorkflowHistoryViewModel> logger,
		Func<ExportHistoryJob> exportHistoryJobFactory,
		Func<DialogData, PdfOutputViewModel> pdfOutputDialog,
		IOptionsMonitor<WorkflowOptions> workflowOptions)
		: base(messenger)
	{
		ArgumentNullException.ThrowIfNull(serializer);
		ArgumentNullException.ThrowIfNull(dialogService);
		ArgumentNullException.ThrowIfNull(stringLocalizer);
		ArgumentNullException.ThrowIfNull(reportGenerator);
		ArgumentNullException.ThrowIfNull(featureToggle);
		ArgumentNullException.ThrowIfNull(hashCalculator);
		ArgumentNullException.ThrowIfNull(logger);
		ArgumentNullException.ThrowIfNull(exportHistoryJobFactory);
		ArgumentNullException.ThrowIfNull(pdfOutputDialog);
		ArgumentNullException.ThrowIfNull(workflowOptions);
		_Serializer = serializer;
		_DialogService = dialogService;
		_StringLocalizer = stringLocalizer;
		_ReportGenerator = reportGenerator;
		_FeatureToggle = featureToggle;
		_HashCalculator = hashCalculator;
		_Logger = logger;
		_ExportHistoryJobFactory = exportHistoryJobFactory;
		_PdfOutputDialog = pdfOutputDialog;
		_WorkflowOptions = workflowOptions;

		// Registers this instance for both IRecipient interfaces it implements.
		messenger.RegisterAll(this);
		_Events.CollectionChanged += (_, _) => messenger.Send(new ProjectItemChangedMessage());
	}

	public async Task Record(RecordHistoryEventMessage message)
	{
		// A null or empty node list records nothing.
		if (message.Nodes is not { Count: > 0 })
		{
			return;
		}

		// The serialize and deserialize round trip gives the event its own node graph, independent
		// of the nodes in the message.
		var nodes = _Serializer.Serialize(message.Nodes);
		var outputs = _Serializer.Deserialize<IReadOnlyList<IOutputNode>>(nodes);
		if (outputs is null)
		{
			_Logger.LogError("Unable to deserialize outputs - {outputs}", nodes);
			return;
		}

		// The sequence is not de-duplicated and is evaluated lazily; duplicate nodes are harmless
		// because the resulting paths go through Distinct below.
		var ancestorGraph = outputs.SelectMany(x => x.GetAncestorGraph()).OfType<IInputNode>();
		// Name joins the non-null parts from AggregateOutputs. For example, one input named "a",
		// no middle nodes and two outputs gives "a, " followed by the generic other-workflows
		// title.
		var @event = new HistoryEvent
		{
			IsProcessing = true,
			Nodes = outputs,
			Name = string.Join(", ", AggregateOutputs(outputs).OfType<string>()),
			Inputs = [.. ancestorGraph.SelectMany(GetFiles).Where(path => !string.IsNullOrEmpty(path)).Distinct().Select(path => new HistoryFileRef(path))],
			Outputs = [.. message.Outputs.Select(f => new HistoryFileRef(f.OutputFile.FullName)
			{
				OutputNodeData = f.OutputNodeData
			})],
		};

		// The hash is added before the event is inserted, so the event appears in the list only
		// after AddFile completes.
		await _HashCalculator.AddFile(@event).ConfigureAwait(false);
		_Events.Add(@event);
	}

	public void Record(SimpleHistoryEventMessage message)
	{
		// Simple events carry no nodes and start as not processing; repeated output paths are
		// dropped by Distinct.
		if (message.Outputs is not { Count: > 0 })
		{
			return;
		}

		var @event = new HistoryEvent
		{
			IsProcessing = false,
			Name = message.Name,
			Description = message.Description,
			Outputs = [.. message.Outputs.Distinct().Select(path => new HistoryFileRef(path))],
		};

		_Events.Add(@event);
	}

	void IRecipient<ClearHistoryMessage>.Receive(ClearHistoryMessage message)
	{
		// Clear is only called when there is something to remove.
		if (_Events.Any())
		{
			_Events.Clear();
		}
	}

	void IRecipient<HistoryEventProcessed>.Receive(HistoryEventProcessed message)
	{
		// The copy replaces message.Event, so the message must carry the instance that is held in
		// the list.
		_Events.Replace(message.Event, message.Event with
		{
			IsProcessing = false
		});
	}

	/// <summary>
	/// Deletion is allowed exactly when the hide-delete license feature is off.
	/// </summary>
	private bool DeletionAllowed => !_FeatureToggle.IsFeatureEnabled(LicenseFeature.HideDeleteWorkflowHistoryEvent);

	public async Task Export()
	{
		// Exporting without arguments passes every recorded event.
		await ExportSelected(_Events).ConfigureAwait(false);
	}

	[RelayCommand]
	private async Task Export(HistoryEvent historyEvent)
	{
		await ExportSelected(new[] { historyEvent }).ConfigureAwait(false);
	}

	[RelayCommand(AllowConcurrentExecutions = false)]
	private async Task ExportSelected(IList historyEvents)
	{
		// The selection list may contain items of other types; they are filtered out, and an empty
		// result ends the export before any dialog is shown.
		if (historyEvents.OfType<HistoryEvent>().ToList() is not { Count: > 0 } events)
		{
			return;
		}

		var vm = _PdfOutputDialog(DialogData.Pdf with
		{
			Title = _StringLocalizer.GetString(LocalizationKey.Workflow_History_Export_Text),
			InitialDirectory = _WorkflowOptions.CurrentValue.BestSaveDirectory(),
			FileName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", _WorkflowOptions.CurrentValue.DeTokenDefaultOutputFileName(), _StringLocalizer.GetString(LocalizationKey.Export_WorkflowHistory_Suffix_Text))
		});
		// ConfigureAwait(true) resumes on the calling context, so IsGeneratingReports and the job
		// state below are set from that context.
		var result = await _DialogService.ShowDialog(vm).ConfigureAwait(true);
		// The output path is read only when the dialog was confirmed; a cancel or a blank path
		// ends the export.
		var path = result ? vm.OutputPath() : null;
		if (!result || string.IsNullOrWhiteSpace(path))
		{
			return;
		}

		var historyExportManager = _ExportHistoryJobFactory();
		// The job is marked Processing before the build and is then set to Success or Failure.
		historyExportManager.State = ProgressState.Processing;
		try
		{
			var file = new FileInfo(path);
			IsGeneratingReports = true;
			await _ReportGenerator.Build(events, file, vm.IncludeSignaturePage, historyExportManager);
			historyExportManager.State = ProgressState.Success;
		}
		catch (Exception e)
		{
			historyExportManager.State = ProgressState.Failure;
			// Failures are logged and reported through the job state, not rethrown, and the
			// finally block always clears IsGeneratingReports.
			_Logger.LogError(e, "Failed to export workflow history");
		}
		finally
		{
			IsGeneratingReports = false;
		}
	}

	[RelayCommand(CanExecute = nameof(DeletionAllowed))]
	private async Task Delete(HistoryEvent historyEvent)
	{
		await DeleteSelected(new[] { historyEvent }).ConfigureAwait(false);
	}

	[RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(DeletionAllowed))]
	private async Task DeleteSelected(IList historyEvents)
	{
		// The license feature is checked again at run time, on top of the CanExecute check.
		if (_FeatureToggle.IsFeatureEnabled(LicenseFeature.HideDeleteWorkflowHistoryEvent) || historyEvents.Count == 0)
		{
			return;
		}

		// A reference-equality set is used because records compare by value; with default
		// equality, two separate events that have identical values would both be removed when only
		// one was selected.
		var events = new HashSet<HistoryEvent>(historyEvents.OfType<HistoryEvent>(), ReferenceEqualityComparer.Instance);
		var title = _StringLocalizer.GetString(LocalizationKey.Workflow_History_Delete_Text);
		// A single selected event is named in the prompt; any other count uses the generic plural
		// text.
		var inner = historyEvents is { Count: 1 }
			&& historyEvents[0] is HistoryEvent item
			&& item is not null
			? _StringLocalizer.GetString(LocalizationKey.Workflow_History_Delete_Single_Text, item.Name)
			: _StringLocalizer.GetString(LocalizationKey.Workflow_History_Delete_Many_Text);
		// ConfigureAwait(false) means the removal may run on a thread-pool thread, which is why it
		// is done under _SyncLock.
		var result = await _DialogService.ShowMessageAsync(title, inner, MessageDialogStyle.AffirmativeAndNegative).ConfigureAwait(false);
		if (result != MessageDialogResult.Affirmative)
		{
			return;
		}

		lock (_SyncLock)
		{
			_Events.RemoveWhere(events.Contains);
		}
	}

	[RelayCommand]
	private async Task Rename(HistoryEvent historyEvent)
	{
		// A cancelled or blank input leaves the event unchanged.
		var result = await _DialogService.GetStringInputAsync(_StringLocalizer.GetString(LocalizationKey.Workflow_History_RenameEvent_Text), _StringLocalizer.GetString(LocalizationKey.Workflow_History_RenameEvent_InputPrompt_Text), historyEvent.Name).ConfigureAwait(false);
		if (!string.IsNullOrWhiteSpace(result))
		{
			// Locate the event and replace it
			if (_Events.IndexOf(e => ReferenceEquals(e, historyEvent)) is var index and >= 0)
			{
				// The renamed copy goes into the same slot, which keeps the event's position.
				_Events[index] = historyEvent with
				{
					Name = result
				};
			}
		}
	}

	[RelayCommand(CanExecute = nameof(CanSaveWorkflowPreset))]
	private void SavePreset(HistoryEvent historyEvent)
	{
		if (historyEvent is null)
		{
			return;
		}

		var workflow = CreateWorkflow(historyEvent);
		// If no workflow could be built, the suggested name falls back to an empty string.
		var defaultName = workflow?.Name is not null ? workflow.Name : "";
		Messenger.Send(new SaveAsWorkflowMessage(workflow!, defaultName));
	}

	private bool CanSaveWorkflowPreset(HistoryEvent historyEvent)
	{
		if (historyEvent is null)
		{
			return false;
		}

		// Saving as a preset is only enabled for events that carry nodes.
		return historyEvent.Nodes.Count > 0;
	}

	[RelayCommand]
	private void SelectEvents(IList selection)
	{
		var events = selection.OfType<HistoryEvent>().ToList();
		if (events.Count == 0)
		{
			return;
		}

		// Only a single selection produces a workflow; a multi-item selection sends
		// LoadWorkflowMessage with null.
		var workflow = events[0] switch
		{
			{ } histEvent when events.Count is 1 => CreateWorkflowWithInputs(histEvent),
			_ => null
		};
		Messenger.Send(new LoadWorkflowMessage(workflow));
	}

	[SuppressMessage("Design", "MA0051:Method is too long", Justification = "Ok here")]
	private WorkflowViewModel? CreateWorkflow(HistoryEvent historyEvent)
	{
		// The copied graph is separate from the event's nodes, so removing input nodes below
		// leaves the stored history intact.
		var nodes = _Serializer.Serialize(historyEvent.Nodes);
		var outputs = _Serializer.Deserialize<IReadOnlyList<IOutputNode>>(nodes);
		if (outputs is null)
		{
			return null;
		}

		// Duplicates are removed by reference because output nodes can share ancestors.
		var ancestorGraph = outputs.SelectMany(x => x.GetAncestorGraph()).Distinct(ReferenceEqualityComparer.Instance).OfType<INode>().ToList();

		var child = ancestorGraph.OfType<IInputNode>().ToList();
		// Every input node is detached from each node that lists inputs and is then dropped from
		// the graph, so the preset keeps only the processing and output nodes.
		foreach (var inputNode in child)
		{
			foreach (var node in ancestorGraph.OfType<IHaveInputNodes>())
			{
				if (node is null)
				{
					continue;
				}

				node.Inputs.Remove(inputNode);
			}

			ancestorGraph.Remove(inputNode);
		}

		var workflow = new WorkflowViewModel(Messenger)
		{
			Name = Regex.Replace(historyEvent.Name, "<\\/?[^>]+>", string.Empty),
			PersistenceId = historyEvent.Id,
		};
		workflow.Nodes.AddRange(ancestorGraph);
		// Cleared after adding the nodes so the freshly built workflow counts as unmodified.
		workflow.IsModified = false;
		return workflow;
	}

	/// <summary>
	/// Same as CreateWorkflow, but the input nodes and the raw event name are kept, so the workflow
	/// can be rerun on the same files.
	/// </summary>
	private WorkflowViewModel? CreateWorkflowWithInputs(HistoryEvent historyEvent)
	{
		var nodes = _Serializer.Serialize(historyEvent.Nodes);
		var outputs = _Serializer.Deserialize<IReadOnlyList<IOutputNode>>(nodes);
		if (outputs is null)
		{
			return null;
		}

		var ancestorGraph = outputs.SelectMany(x => x.GetAncestorGraph()).Distinct(ReferenceEqualityComparer.Instance).OfType<INode>().ToList();

		var workflow = new WorkflowViewModel(Messenger)
		{
			Name = historyEvent.Name,
			PersistenceId = historyEvent.Id,
		};
		workflow.Nodes.AddRange(ancestorGraph);
		workflow.IsModified = false;
		return workflow;
	}

	/// <summary>
	/// Always yields three entries, any of which may be null: the input title, the middle-node
	/// chain and the output title.
	/// </summary>
	private static IEnumerable<string?> AggregateOutputs(IReadOnlyList<IOutputNode> outputs)
	{
		var selectMany = outputs.SelectMany(x => x.GetAncestorGraph());
		var distinct = selectMany.Distinct(ReferenceEqualityComparer.Instance).OfType<INode>();
		var nodes = distinct.ToList();
		// Middle nodes are taken in reverse graph order for the chain label.
		var middleNodes = Enumerable.Reverse(nodes).OfType<IMiddleNode>().ToList();
		// Exactly one input node gives its name; zero or several give the generic other-workflows
		// title.
		string? title = nodes.OfType<IInputNode>().ToList() switch
		{
			{ Count: 1 } e => e[0].Name,
			_ => CommonResources.Workflow_OtherWorkflowsTitle,
		};

		yield return title;

		// More than three middle nodes collapse to the generic title; one to three are joined with
		// the transition label; none yields null, which the caller drops.
		string? subtitle = middleNodes switch
		{
			{ Count: > 3 } => CommonResources.Workflow_OtherWorkflowsTitle,
			{ Count: > 0 } => string.Join(CommonResources.Workflow_OtherWorkflowTransitionLabel, middleNodes.Select(x => x.GetDisplayName())),
			_ => null
		};

		yield return subtitle;

		string? outputTitle = null;
		// A single output gives its own name; otherwise the generic title is used.
		if (outputs is not null && outputs.Count == 1)
		{
			outputTitle = outputs[0].Name;
		}
		else
		{
			outputTitle = CommonResources.Workflow_OtherWorkflowsTitle;
		}

		yield return outputTitle;
	}

	[SuppressMessage("Maintainability", "MA0051:Method is too long", Justification = "Ok Here")]
	private static IEnumerable<string> GetFiles(IInputNode node)
	{
		switch (node)
		{
			case FileGroupInputNode group:
			{
				// Nested group nodes returned by GetAllInputNodes are skipped, and every other
				// child is expanded through this same method.
				foreach (var childInput in group.GetAllInputNodes().Where(x => x is not FileGroupInputNode).SelectMany(GetFiles))
				{
					yield return childInput!;
				}
				yield break;
			}
			case FileInputNode { OriginalFilePath: not null } file:
				yield return file.OriginalFilePath;
				yield break;
			case StreamInputNode { FileNode.OriginalFilePath: not null } reader:
				yield return reader.FileNode.OriginalFilePath;
				yield break;
			case MarkerInputNode marker:
				yield return marker.SourceFile.OriginalFilePath;
				yield break;
			case ImageSequenceInputNode list:
				// An image sequence expands to every file on disk that matches its pattern, by
				// full path.
				foreach (var path in FfmpegImageFilePatternExtractor.GetFilesMatchingPattern(list.FilePath).Select(x => x.FullName))
				{
					yield return path;
				}
				yield break;
			// Other input node types contribute no files.
			default:
				yield break;
		}
	}
}

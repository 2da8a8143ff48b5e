/*
 * Exports a set of input nodes through the execution graph, with subclasses choosing the nodes,
 * the output node, how inputs are wired to it and whether settings are prompted first. Execute
 * links the nodes and runs the single output node under a combined cancellation token. It records
 * history when outputs were collected, shows a dialog for each failed result and sets the progress
 * item's final state. The links it made are broken in the finally block, whether the run succeeds,
 * fails or is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Properties;
using INPUT.Services;
using ExecutionError = INPUT.Execution.ExecutionError;

namespace INPUT.ViewModels.FileList;

public abstract class FileListExportServiceBase
{
	protected FileListExportServiceBase(IDialogService dialogService,
		ILocalizer stringLocalizer,
		IServiceProvider serviceProvider,
		Lazy<IExecutionGraphService> executionGraphService,
		IWorkflowHistory workflowHistory,
		ILogger<FileListExportServiceBase> logger)
	{
		_executionGraph = executionGraphService;
		_workflowHistory = workflowHistory;
		_logger = logger;
		DialogService = dialogService;
		StringLocalizer = stringLocalizer;
		ServiceProvider = serviceProvider;
	}

	private readonly Lazy<IExecutionGraphService> _executionGraph;
	private readonly IWorkflowHistory _workflowHistory;
	private readonly ILogger<FileListExportServiceBase> _logger;

	protected IDialogService DialogService { get; }
	protected ILocalizer StringLocalizer { get; }
	protected IServiceProvider ServiceProvider { get; }

	public async Task Execute(IReadOnlyList<IInputNode> nodes, CancellationToken token)
	{
		// Throws when the list is empty, so DescribeExport always receives at least one node.
		Guard.IsNotEmpty(nodes);

		//Collect inputs and their tasks.
		var inputFiles = DescribeExport(nodes);

		// When nothing is exportable, the export stops before any linking, so the finally block
		// below never runs for this case.
		if (inputFiles.Nodes is null || inputFiles.Nodes.Count == 0)
		{
			await ShowInvalidWorkflowDialog().ConfigureAwait(false);
			return;
		}

		CancellationManager cancellation = new CancellationManager();
		// Linking lets either the caller's token or the manager handed to GetProgressItem cancel
		// the run.
		using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
			token,
			cancellation.GetNextToken());
		token = linkedTokenSource.Token;

		// Stays null until SetupOutput returns, yet the finally block still passes it to
		// BreakLink.
		INode? fileListExecuteNode = null;
		var outputNode = GetOutputNode();
		var progressItem = GetProgressItem(cancellation);

		try
		{
			var result = await ShowSettings(outputNode).ConfigureAwait(false);

			// Declining the settings or leaving the output path empty ends the export quietly, but
			// the finally block still runs.
			if (result is false || string.IsNullOrEmpty(outputNode.OutputPath))
			{
				return;
			}

			fileListExecuteNode = SetupOutput(inputFiles.Nodes, outputNode);

			// Supplemental nodes are linked straight to the output unless it is a
			// FileListOutputNode that stitches its output.
			if (outputNode is not FileListOutputNode { StitchOutput: true })
			{
				//Add supplemental nodes.
				foreach (var node in inputFiles.SupplementalNodes)
				{
					node.LinkOutputTo(outputNode);
				}
			}

			progressItem.State = ProgressState.Processing;

			var outputNodes = new List<IOutputNode>();
			outputNodes.Add(outputNode);

			// Started before Execute so that outputs produced during execution land in outputData,
			// and history is recorded only if at least one arrived.
			var outputData = CollectOutputsStep.Begin();
			var executionResults = await _executionGraph.Value.Execute(
				outputNodes,
				ResolveOutputConflict,
				token).ConfigureAwait(false);

			if (outputData.Count > 0)
			{
				await _workflowHistory.Record(new RecordHistoryEventMessage
				{
					Nodes = outputNodes,
					Outputs = outputData.ToList(),
				}).ConfigureAwait(false);
			}

			//Show any errors in the error dialog.
			foreach (var executionResult in executionResults.Where(x => !x.IsSuccess))
			{
				// Only the first error of each failed result is shown, and a failure carrying no
				// errors gets a generic localized error.
				IExecutionError? error = executionResult.Errors.FirstOrDefault();
				error ??= new ExecutionError(
						StringLocalizer.GetString(LocalizationKey.FileListExecutionService_Dialog_Unknown_Text), 
						StringLocalizer.GetString(LocalizationKey.FileListExecutionService_Dialog_Error_Body_Text));

				await DialogService.ShowDialog(new WorkflowErrorsViewModel(error)).ConfigureAwait(false);
			}

			// A cancellation seen here is handled by the catch below, which sets Cancelled instead
			// of Success or Failure.
			token.ThrowIfCancellationRequested();

			// No collected outputs and no results gives Cancelled, any unsuccessful result gives
			// Failure, and anything else gives Success.
			progressItem.State = outputData is not { Count: > 0 } &&
				executionResults is not { Count: > 0 }
				? ProgressState.Cancelled
				: executionResults?.Any(x => !x.IsSuccess) == true
					? ProgressState.Failure
					: ProgressState.Success;
		}
		catch (OperationCanceledException)
		{
			progressItem.State = ProgressState.Cancelled;
		}
		catch (AggregateException ae)
		{
			// Each inner exception is logged, the user sees one generic message, and the exception
			// is rethrown.
			foreach (var e in ae.Flatten().InnerExceptions)
			{
				_logger.LogError(e, "");
			}

			await DialogService.ShowMessageAsync(
				StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
				StringLocalizer.GetString(LocalizationKey.FileListExecutionService_Dialog_Error_Body_Text)).ConfigureAwait(false);

			progressItem.State = ProgressState.Failure;

			throw;
		}
		catch (Exception e)
		{
			_logger.LogError(e, "");

			await DialogService.ShowMessageAsync(
				StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
				StringLocalizer.GetString(LocalizationKey.FileListExecutionService_Dialog_Error_Body_Text)).ConfigureAwait(false);

			progressItem.State = ProgressState.Failure;
			
			throw;
		}
		finally
		{
			// Runs on every exit from the try block, including the early return after the settings
			// step.
			inputFiles.Nodes.ForEach(x => x.BreakLink(fileListExecuteNode));
			inputFiles.SupplementalNodes.ForEach(x => x.BreakLink(outputNode));
		}
	}

	protected abstract INode SetupOutput(IEnumerable<IInputNode> nodes, FfmpegOutputNode outputNode);
	protected abstract FfmpegOutputNode GetOutputNode();
	public abstract ProgressItem GetProgressItem(CancellationManager cancellation);

	//All export actions rely on having knowledge of the input files and their relevant OutputNodes
	protected abstract ExportContents DescribeExport(IReadOnlyList<IInputNode> nodes);

	/// <summary>
	/// The base version skips the settings step, and returning false from an override stops the
	/// export.
	/// </summary>
	protected virtual Task<bool> ShowSettings(FfmpegOutputNode outputNode)
	{
		return Task.FromResult(true);
	}

	protected virtual async Task ShowInvalidWorkflowDialog()
	{
		await Task.Yield();
	}

	/// <summary>
	/// Callback handed to the execution graph that leaves the overwrite decision to the dialog
	/// service.
	/// </summary>
	private Task<FileConflictStrategy?> ResolveOutputConflict()
	{
		return DialogService.PromptToOverwriteFile(StringLocalizer);
	}

	/// <summary>
	/// Both lists default to empty arrays, so the finally loops never run on null lists.
	/// </summary>
	public record ExportContents
	{
		public IReadOnlyList<IInputNode> Nodes { get; init; } = Array.Empty<IInputNode>();
		public IReadOnlyList<IInputNode> SupplementalNodes { get; init; } = Array.Empty<IInputNode>();
	}
}

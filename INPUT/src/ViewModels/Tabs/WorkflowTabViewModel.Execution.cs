/*
 * Runs the output nodes reachable from the file list through the execution graph service, tracks
 * the run on a progress item, records history when outputs were collected, and shows dialogs for
 * failed results or thrown exceptions. Execute links the caller's token with one from a fresh
 * cancellation manager, so either source can stop the run. The progress item is built from that
 * same manager. CollectOutputsStep.Begin is called before execution, and the Count of the list it
 * returns is checked afterwards to decide whether history is recorded. A separate path asks the
 * user to save a modified workflow, then saves it as a new workflow, overwrites it or reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib.Common;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Diagram;
using MahApps.Metro.Controls.Dialogs;

namespace INPUT.ViewModels.Tabs
{
    public partial class WorkflowTabViewModel : ObservableRecipient, IDiagramDataSource,
        IRecipient<WorkflowsLoadedMessage>, IRecipient<DuplicateNodeMessage>, IRecipient<ProjectLoadedMessage>,
        IRecipient<LoadWorkflowMessage>, IRecipient<WorkflowPathsDroppedMessage>, IRecipient<InputRemovedMessage>,
        IRecipient<SaveAsWorkflowMessage>
    {
        public async Task Execute(CancellationToken token)
        {
            // The factory receives this manager, and the linked source also listens to the
            // manager's next token, so the run and the progress item share one cancellation
            // source.
            CancellationManager manager = new();

            using CancellationTokenSource tokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(token, manager.GetNextToken());

            ProgressItem progress = this._ExecuteWorkflowFactory(manager);

            progress.State = ProgressState.Processing;

            // Replacing the parameter makes every later call observe both the caller's token and
            // the manager's token.
            token = tokenSource.Token;

            try
            {
                // Persists only when a workflow is selected and its persistence id is not the
                // empty Guid.
                if (SelectedWorkflow is { } && SelectedWorkflow.PersistenceId != Guid.Empty)
                {
                    _WorkflowManager.PersistWorkflow(SelectedWorkflow);
                }

                LogApplicationInsightsEvents();

                // OfType drops null entries, and Distinct removes output nodes reached through
                // more than one descendant, so no node is executed twice.
                List<IOutputNode> outputNodes = _FileList.GetAllDescendants()
                    .SelectMany(x => x.GetOutputNodes())
                    .OfType<IOutputNode>()
                    .Distinct()
                    .ToList();

                // Collection starts before execution; the list's Count is checked once execution
                // has finished.
                IReadOnlyList<OutputData> outputs = CollectOutputsStep.Begin();

                IList<ExecutionResult> results = await _ExecutionGraphService.Execute(outputNodes,
                        () => PromptToOverwriteFile(), progress, token)
                    .ConfigureAwait(false);

                // A cancellation that arrives just as Execute returns still skips history and
                // error dialogs and is handled by the OperationCanceledException branch.
                token.ThrowIfCancellationRequested();

                if (outputs.Count != 0)
                {
                    await History.Record(new RecordHistoryEventMessage
                        { Nodes = outputNodes, Outputs = [.. outputs] });

                    if (SelectedTab != WorkflowTab.History)
                    {
                        // The badge counter only grows while the History tab is not showing.
                        NewHistoryCount++;
                    }
                }

                foreach (ExecutionResult result in results.Where(x => !x.IsSuccess))
                {
                    // Uses the first error of the failed result, or a generic localized error when
                    // it has none; one dialog is awaited per failed result, one after another.
                    IExecutionError? error = (IExecutionError?)result.Errors.FirstOrDefault() ?? new INPUT.Execution.ExecutionError
                    (
                        _StringLocalizer.GetString(LocalizationKey.FileListExecutionService_Dialog_Unknown_Text),
                        _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_Body_Text)
                    );

                    await _DialogService.ShowDialog<WorkflowErrorsViewModel>(new WorkflowErrorsViewModel(error));
                }

                // An empty result list is reported as Cancelled; otherwise Success is set even if
                // some results failed and their dialogs were shown.
                progress.State = results.Count == 0 ? ProgressState.Cancelled : ProgressState.Success;
            }
            catch (OperationCanceledException)
            {
                progress.State = ProgressState.Cancelled;
            }
            catch (AggregateException ex)
            {
                progress.State = ProgressState.Failure;

                // Flatten unwraps nested AggregateExceptions, so each inner exception is logged on
                // its own before one dialog is shown.
                foreach (Exception exception in ex.Flatten().InnerExceptions)
                {
                    Logger.Error(exception, "An unexpected error occurred while executing the workflow.");
                }

                await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_Body_Text));
            }
            catch (Exception ex)
            {
                progress.State = ProgressState.Failure;

                Logger.Error(ex, "An unexpected error occurred while executing the workflow.");

                await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_Body_Text));
            }
        }

        /// <summary>
        /// Returns false at once when output formats are disabled; otherwise it shows the
        /// unlicensed feature message and then reads the flag again, so the result reflects its
        /// value after the message.
        /// </summary>
        private async Task<bool> OutputFormatsAreEnabled()
        {
            if (IsOutputFormatDisabled)
            {
                return false;
            }

            await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.EditDefaultOutputFormat);

            return !IsOutputFormatDisabled;
        }

        private async Task<bool> PromptToSaveWorkflowAsync(WorkflowViewModel workflow)
        {
            // The flag is cleared before asking, so the workflow is no longer marked modified
            // whatever the user answers.
            workflow.IsModified = false;

            MessageDialogResult result = await _DialogService.ShowMessageAsync
            (
                _StringLocalizer.GetString
                (
                    LocalizationKey.Workflow_Dialog_Warning_Title_Text
                ),
                _StringLocalizer.GetString
                (
                    LocalizationKey.Workflow_Dialog_PromptToSaveWorkflow_Text,
                    workflow.Name
                ),
                MessageDialogStyle.AffirmativeAndNegative,
                new MetroDialogSettings
                {
                    AffirmativeButtonText = _StringLocalizer.GetString
                    (
                        LocalizationKey.Dialog_YesButton_Text
                    ),
                    NegativeButtonText = _StringLocalizer.GetString
                    (
                        LocalizationKey.Dialog_NoButton_Text
                    )
                }
            );

            if (result == MessageDialogResult.Affirmative)
            {
                // Saves a new copy when the workflow equals a built-in preset or history has any
                // events; the copy is made editable and appended, and the original stays in
                // Workflows.
                if (_WorkflowManager.GetBuiltInPresets().Any(x => Equals(x, workflow)) ||
                    History.Events.Any())
                {
                    WorkflowViewModel? result2 =
                        await _WorkflowManager.CreateWorkflowAsync<WorkflowViewModel>(workflow);

                    if (result2 is not null)
                    {
                        result2.ReadOnly = false;
                    }

                    if (result2 is not null && Workflows is not null)
                    {
                        Workflows.Add(result2);
                    }
                }
                else
                {
                    WorkflowViewModel? updatedWorkflow = await _WorkflowManager.OverwriteWorkflow(workflow);

                    if (updatedWorkflow is not null)
                    {
                        // The entry is swapped only when the overwrite returns a workflow; the old
                        // instance is removed and the replacement is appended at the end.
                        Workflows?.Remove(workflow);
                    }

                    if (updatedWorkflow is not null && Workflows is not null)
                    {
                        Workflows.Add(updatedWorkflow);
                    }
                }
            }
            else
            {
                // Answering No reloads the stored version and replaces the in-memory instance the
                // same way.
                WorkflowViewModel? loadedWorkflow =
                    await _WorkflowManager.LoadExistingWorkflow(workflow);

                if (loadedWorkflow is not null)
                {
                    Workflows?.Remove(workflow);
                }

                if (loadedWorkflow is not null && Workflows is not null)
                {
                    Workflows.Add(loadedWorkflow);
                }
            }

            // Every branch returns false.
            return false;
        }
    }
}

/*
 * Export, import and execution commands for the workflow tab. The execute command is enabled only
 * while CanExecuteWorkflow allows it, and it hands its token to Execute. RunWorkflowAsync starts
 * that same command body on a thread-pool task. Export and import both check
 * WorkflowActionsAreEnabled first and pass their work to _WorkflowManager.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.Execution;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Diagram;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Tabs
{
    public partial class WorkflowTabViewModel : ObservableRecipient, IDiagramDataSource, IRecipient<WorkflowsLoadedMessage>, IRecipient<DuplicateNodeMessage>, IRecipient<ProjectLoadedMessage>, IRecipient<LoadWorkflowMessage>, IRecipient<WorkflowPathsDroppedMessage>, IRecipient<InputRemovedMessage>, IRecipient<SaveAsWorkflowMessage>
    {
        /// <summary>
        /// Runs the workflow execution on a background task.
        /// </summary>
        /// <param name="token">Cancellation token for the execution.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        [RelayCommand(CanExecute = nameof(CanExecuteWorkflow))]
        private Task ExecuteWorkflowAsync(CancellationToken token) => Execute(token);

        private async Task RunWorkflowAsync(CancellationToken token)
        {
            // Passing CancellationToken.None means starting the task itself is never cancelled;
            // only the inner execution gets the token. ConfigureAwait(false) lets the method
            // resume without returning to the calling context.
            await Task.Run(() => ExecuteWorkflowAsync(token), CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Performs the exportworkflow operation.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        [RelayCommand]
        private async Task ExportWorkflowAsync()
        {
            // When workflow actions are disabled, the command ends quietly without reporting
            // anything.
            if (!await WorkflowActionsAreEnabled())
                return;

            // With no workflow selected, nothing is exported and no message is shown.
            if (SelectedWorkflow != null)
            {
                await _WorkflowManager.ExportWorkflowAsync(SelectedWorkflow);
            }
        }

        /// <summary>
        /// Performs the importworkflow operation.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        [RelayCommand]
        private async Task ImportWorkflowAsync()
        {
            if (!await WorkflowActionsAreEnabled())
                return;

            // Whatever workflows the manager returns are handed straight to AddWorkflows below,
            // which adds them to this tab.
            List<WorkflowViewModel> workflows = await _WorkflowManager.ImportWorkflowAsync();
            AddWorkflows(workflows);
        }
    }
}

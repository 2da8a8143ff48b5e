/*
 * Workflow commands and message handlers that keep the tab's Workflows collection in step with the
 * workflow manager. Adding a workflow asks the user for a name, checks it against the existing
 * list and, after confirmation, replaces a workflow with the same name. Deleting refuses the
 * localized default workflow. Dropped file paths are imported one by one and handed to
 * AddWorkflows as a single batch, while a save-as request adds the manager's copy to the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Localization;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Views.Diagram;
using INPUT.ViewModels.Workflows;
using CommunityToolkit.Mvvm.Input;

namespace INPUT.ViewModels.Tabs {
    public partial class WorkflowTabViewModel : ObservableRecipient, IDiagramDataSource, IRecipient<WorkflowsLoadedMessage>, IRecipient<DuplicateNodeMessage>, IRecipient<ProjectLoadedMessage>, IRecipient<LoadWorkflowMessage>, IRecipient<WorkflowPathsDroppedMessage>, IRecipient<InputRemovedMessage>, IRecipient<SaveAsWorkflowMessage> {

        #region Workflow Management Methods

        [RelayCommand]
        private async Task AddWorkflowAsync() {
            // Every command first checks WorkflowActionsAreEnabled, so no dialog opens while
            // workflow actions are blocked.
            if (!await WorkflowActionsAreEnabled())
                return;

            string? workflowName = await _DialogService.GetStringInputAsync(_StringLocalizer[LocalizationKey.Workflow_Dialog_AddWorkflowNoExisting_Title_Text],
                                                          _StringLocalizer[LocalizationKey.Workflow_Dialog_AddWorkflowNoExisting_Body_Text]);
            if (!string.IsNullOrWhiteSpace(workflowName)) {
                // Names are matched ignoring case, so typing "main" finds an existing "Main". If
                // Workflows is null, no match is found and the else branch runs, and its Add then
                // does nothing.
                WorkflowViewModel? existingWorkspace = Workflows?.FirstOrDefault(x => x.Name.Equals(workflowName, StringComparison.OrdinalIgnoreCase));
                if (existingWorkspace != null) {
                    var result = await _DialogService.ShowMessageAsync(_StringLocalizer[LocalizationKey.Workflow_Dialog_Warning_Title_Text],
                                                           _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_AddWorkflowExisting_Body_Text, existingWorkspace.Name),
                                                           MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                                                           new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                                                               AffirmativeButtonText = _StringLocalizer[LocalizationKey.Dialog_YesButton_Text],
                                                               NegativeButtonText = _StringLocalizer[LocalizationKey.Dialog_NoButton_Text]
                                                           });

                    if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative) {
                        // When the user agrees to replace, the modified flag on _PreviousWorkflow
                        // is cleared before the new workflow is created.
                        if (_PreviousWorkflow != null)
                            _PreviousWorkflow.IsModified = false;

                        var newWorkflow = await _WorkflowManager.CreateWorkflowAsync<WorkflowViewModel>(workflowName);
                        // In the replace path a null result throws, but in the plain add path a
                        // null result is silently skipped.
                        if (newWorkflow == null)
                            throw new InvalidOperationException(bvb.pvx(33899));

                        // The old entry is only removed after creation has succeeded, so a throw
                        // above leaves the list unchanged.
                        Workflows?.Remove(existingWorkspace);
                        newWorkflow.IsModified = false;
                        Workflows?.Add(newWorkflow);
                        SelectedWorkflow = newWorkflow;
                    }

                } else {
                    var newWorkflow = await _WorkflowManager.CreateWorkflowAsync<WorkflowViewModel>(workflowName);
                    if (newWorkflow != null) {
                        newWorkflow.IsModified = false;
                        Workflows?.Add(newWorkflow);
                        SelectedWorkflow = newWorkflow;
                    }
                }
            }
        }

        [RelayCommand]
        private async Task DeleteWorkflowAsync() {
            if (!await WorkflowActionsAreEnabled())
                return;

            string defaultWorkflowName = _StringLocalizer[LocalizationKey.Workflow_DefaultWorkflowName_Text];
            WorkflowViewModel? selectedWorkflow = SelectedWorkflow;
            if (selectedWorkflow == null)
                return;

            // The default workflow is recognised only by an exact, case-sensitive match with the
            // localized default name.
            if (selectedWorkflow.Name == defaultWorkflowName) {
                await _DialogService.ShowMessageAsync(_StringLocalizer[LocalizationKey.Workflow_Dialog_Forbidden_Title_Text],
                                          _StringLocalizer[LocalizationKey.Workflow_Dialog_Forbidden_Body_Text]);
                return;
            }

            // The list entry is removed only when the manager reports that the delete succeeded.
            // On failure the selection is left as it was.
            if (await _WorkflowManager.DeleteWorkflowAsync(selectedWorkflow)) {
                Workflows?.Remove(selectedWorkflow);

                // Set the default workflow
                SetDefaultWorkflow(null);
            }
        }

        #endregion

        public async void Receive(WorkflowPathsDroppedMessage message) {
            // The deferral is disposed only when this async void handler returns, which holds the
            // sender until every dropped path has been imported.
            using var deferal = message.GetDeferral();
            var workflow = new List<WorkflowViewModel>();

            // Null or empty paths are filtered out before a FileInfo is built for each remaining
            // entry. The imports run one after another.
            foreach (var item in MemoryMarshal.ToEnumerable(message.Paths).Where(x => !string.IsNullOrEmpty(x))) {
                var file = await _WorkflowManager.ImportWorkflowAsync(new FileInfo(item));
                // Only an import that yields exactly one workflow is kept; null, empty or
                // multi-workflow results are ignored.
                var viewModel = file?.Count() == 1 ? file.First() : null;
                if (viewModel != null) {
                    workflow.Add(viewModel);
                }
            }

            // AddWorkflows is called once with the collected list, even when no path produced a
            // workflow.
            AddWorkflows(workflow);
        }

        #region Workflow Model Methods

        public async void Receive(SaveAsWorkflowMessage message) {
            // Unlike AddWorkflowAsync, this neither checks for an existing name nor changes
            // SelectedWorkflow. A null result adds nothing.
            var newWorkflow = await _WorkflowManager.CreateWorkflowAsync<WorkflowViewModel>(message.Workflow, message.Name, true);
            if (newWorkflow != null) {
                Workflows?.Add(newWorkflow);
            }
        }

        #endregion

    }
}

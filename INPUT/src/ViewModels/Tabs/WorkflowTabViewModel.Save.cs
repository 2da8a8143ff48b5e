#pragma warning disable CS9113, CS0067, CS8618, CS8613, CS8625, CS8618, CS0414, CS8600, CS8602, CS8601 // Some warnings are artifacts of source generators.
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Localization;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Diagram;
using INPUT.Views.Mapping.ProjectMap;

using MahApps.Metro.Controls.Dialogs;

using Microsoft.FeatureManagement;

using Newtonsoft.Json;

using OpenCvSharp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;

namespace INPUT.ViewModels.Tabs
{
    public partial class WorkflowTabViewModel : ObservableRecipient,
        IDiagramDataSource,
        INotifyPropertyChanged,
        IRecipient<WorkflowsLoadedMessage>,
        IRecipient<DuplicateNodeMessage>,
        IRecipient<ProjectLoadedMessage>,
        IRecipient<LoadWorkflowMessage>,
        IRecipient<WorkflowPathsDroppedMessage>,
        IRecipient<InputRemovedMessage>,
        IRecipient<SaveAsWorkflowMessage>
    {
        /// <summary>
        /// Handles the User Interface logic for the Save As Template operation. Validates the process would be valid,
        /// prompts the user for the new name of the template, clones the existing workflow, and saves a new workflow as
        /// a template. The workflow this method was called from is reloaded from disk.
        /// </summary>
        private async Task SaveAsWorkflow()
        {
            if (!await WorkflowActionsAreEnabled())
                return;

            var cachedWorkflowName = _StringLocalizer.GetString(LocalizationKey.Workflow_DefaultWorkflowName_Text);
            var workflowName = await _DialogService.GetStringInputAsync(
                _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_SetName_Title_Text),
                _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_SetName_Body_Text),
                null);
            if (workflowName == null)
                return;

            // Blank names and the default name, compared ignoring case, are refused, because the
            // default name marks the unsaved default workflow.
            if ((string.IsNullOrWhiteSpace(workflowName))
                || (string.Equals(cachedWorkflowName, workflowName, StringComparison.OrdinalIgnoreCase)))
            {
                await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_SavingWorkflowName_Body_Text));
                return;
            }

            // This match is case-sensitive, unlike the check above, so a name that differs from an
            // existing one only by case is not treated as a duplicate.
            var workflowWithSameName = Workflows?.FirstOrDefault(w => w.Name == workflowName);

            if (workflowWithSameName is not null)
            {
                var warningResult = await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Warning_Title_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_SaveAsWorkflow_Text, workflowWithSameName.Name),
                    MessageDialogStyle.AffirmativeAndNegative,
                    new MetroDialogSettings
                    {
                        AffirmativeButtonText = _StringLocalizer.GetString(LocalizationKey.Dialog_YesButton_Text),
                        NegativeButtonText = _StringLocalizer.GetString(LocalizationKey.Dialog_NoButton_Text)
                    }
                );
                // Choosing No ends the operation without saving anything.
                if (warningResult == MessageDialogResult.Affirmative)
                {
                    var selectedWorkflow = _SelectedWorkflow;
                    // Marked clean before the reload below, so replacing it does not raise a
                    // further unsaved-changes prompt.
                    if (_PreviousWorkflow is not null)
                        _PreviousWorkflow.IsModified = false;
                    var workflowToSave = _SelectedWorkflow?.Clone() as WorkflowViewModel ?? throw new InvalidOperationException("Cloning workflow failed.");    
                    workflowToSave.Name = workflowWithSameName.Name;
                    // Dropping the old entry first keeps the list from holding two workflows with
                    // the same name once the saved one is added.
                    Workflows?.Remove(workflowWithSameName);

                    // The stored file with this name is deleted only after the new one is written,
                    // so a failed write leaves the old one on disk; a workflow saved over its own
                    // file keeps it, since the write already replaced it.
                    // The new copy is created from the selection held before any list changes,
                    // under the confirmed existing name; the clone only supplies that name.
                    var savedWorkflow = await _WorkflowManager.CreateWorkflowAsync(selectedWorkflow, workflowToSave.Name, false);

                    if (savedWorkflow is not null)
                    {
                        if (workflowWithSameName.PersistenceId != savedWorkflow.PersistenceId)
                            await _WorkflowManager.RemoveWorkflowFromDisk(workflowWithSameName);
                        savedWorkflow.IsModified = false;
                        Workflows?.Add(savedWorkflow);
                    }
                    var existingWorkflow = Workflows?.FirstOrDefault(w => w.PersistenceId == selectedWorkflow?.PersistenceId);
                    // The default workflow has no stored file to reload from, so its entry in the
                    // list is emptied in place instead.
                    if (selectedWorkflow?.IsDefault == true)
                    {
                        if (existingWorkflow is not null)
                            existingWorkflow.Nodes.Clear();
                    }
                    else
                    {
                        if (_PreviousWorkflow is not null)
                        {
                            // A named workflow is reloaded from disk, discarding its unsaved
                            // edits, since those edits now live in the saved copy.
                            var revertedWorkflow = await _WorkflowManager.LoadExistingWorkflow(_PreviousWorkflow);
                            Workflows?.Remove(_PreviousWorkflow);
                            Workflows?.Add(revertedWorkflow);
                        }
                    }
                    _SelectedWorkflow = savedWorkflow;
                    OnPropertyChanged(nameof(SelectedWorkflow));
                }
            }
            else
            {
                // Cleared before cloning so that the clone also starts unmodified.
                SelectedWorkflow.IsModified = false;
                var workflowToLoad = (WorkflowViewModel)SelectedWorkflow.Clone();
                // The clone keeps the original's persistence id so the reload below reads the
                // original file, not the new one.
                workflowToLoad.PersistenceId = SelectedWorkflow.PersistenceId;
                var savedWorkflow = await _WorkflowManager.CreateWorkflowAsync(_SelectedWorkflow, workflowName, false);
                var previousSelection = SelectedWorkflow;
                if (savedWorkflow is not null)
                {
                    Workflows?.Add(savedWorkflow);
                    savedWorkflow.IsModified = false;
                    _SelectedWorkflow = savedWorkflow;
                    
                    // The backing field was set directly, so the change is raised by hand before
                    // the old entry leaves the list, keeping the selection off a removed item.
                    OnPropertyChanged(nameof(SelectedWorkflow));
                    
                    Workflows?.Remove(previousSelection);
                }

                // A workflow still carrying the default name has no file, so a fresh default takes
                // its place; any other name is reread from disk without the edits.
                var loadedWorkflow = workflowToLoad.Name == cachedWorkflowName
                    ? WorkflowViewModel.CreateDefault()
                    : await _WorkflowManager.LoadExistingWorkflow(workflowToLoad);

                workflowToLoad = loadedWorkflow;
                Workflows?.Add(workflowToLoad);
            }
        }

        /// <summary>
        /// Handles the User Interface logic for the Save Workflow operation. Validates the process would be valid, saves the default
        /// workflow as a new template (via Save As) or overwrites the existing template on disk otherwise, and
        /// marks the workflow as clean (IsModified = false).
        /// </summary>
        [RelayCommand]
        private async Task SaveWorkflow()
        {
            if (!await WorkflowActionsAreEnabled())
                return;

            if (SelectedWorkflow is not null)
            {
                // The default workflow has no file to overwrite, so the user is asked for a name
                // through Save As instead.
                if (SelectedWorkflow.IsDefault)
                    await SaveAsWorkflow().ConfigureAwait(false);
                else
                {
                    await _WorkflowManager.OverwriteWorkflow(SelectedWorkflow);

                    SelectedWorkflow.IsModified = false;
                    // Once overwritten, the workflow is a stored one and must no longer take the
                    // Save As path.
                    SelectedWorkflow.IsDefault = false;
                }
            }
        }
    }
}

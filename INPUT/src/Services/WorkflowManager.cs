/*
 * Keeps two observable lists of workflow view models, a name-sorted library list and a
 * most-recently-used list, and routes creating, importing, exporting, deleting, overwriting and
 * marking workflows as recent through a library service, a dialog service and an MRU persister.
 * LoadWorkflowsAsync rebuilds both lists from the library and the persisted MRU id order, then
 * sends a loaded message, and imports call it again to re-sort. Both collections are registered
 * for WPF cross-thread binding with one shared lock object. Dialogs collect names, paths and
 * confirmations. Most failures end in an error dialog and a null or false result, while an invalid
 * workflow passed to export or overwrite throws.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

using System.Windows;
using System.Windows.Data;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Properties;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;

using MahApps.Metro.Controls.Dialogs;

using Microsoft.Extensions.DependencyInjection;

using IDialogService = INPUT.Interfaces.IDialogService;

namespace INPUT.Services;

[Description("Workflow")]
public class WorkflowManager : ObservableRecipient, IWorkflowManager
{
    /// <summary>
    /// Generated once per process, so every built-in preset made during one run shares this id, but
    /// it differs after a restart.
    /// </summary>
    private static readonly Guid _DefaultWorkflowId = Guid.NewGuid();

    private readonly IDialogService _DialogService;
    private readonly ILibraryManagerService _LibraryManagerService;
    private readonly ISerializer _Serializer;
    private readonly ILocalizer _StringLocalizer;
    private readonly IServiceProvider _Provider;
    private readonly IWorkflowPersist _WorkflowPersister;
    private readonly IMessenger _Messenger;
    /// <summary>
    /// Shared by both collections' binding synchronization, so a writer off the UI thread must hold
    /// it while changing either list.
    /// </summary>
    private readonly object _SyncLock = new();

    #region C'tor(s)

    public WorkflowManager(IDialogService dialogService,
        ILibraryManagerService libraryManagerService,
        ISerializer serializer,
        ILocalizer stringLocalizer,
        IServiceProvider provider,
        IWorkflowPersist persister,
        IMessenger messenger) : base(messenger)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _LibraryManagerService = libraryManagerService ?? throw new ArgumentNullException(nameof(libraryManagerService));
        _Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Provider = provider ?? throw new ArgumentNullException(nameof(provider));
        _WorkflowPersister = persister ?? throw new ArgumentNullException(nameof(persister));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));

        Workflows = new ObservableCollection<WorkflowViewModel>();
        RecentlyUsedWorkflows = new ObservableCollection<WorkflowViewModel>();

        // With this registration, WPF bindings lock _SyncLock before reading, so
        // RemoveWorkflowFromDisk can edit Workflows from the thread pool while it holds the same
        // lock.
        BindingOperations.EnableCollectionSynchronization(Workflows, _SyncLock);
        BindingOperations.EnableCollectionSynchronization(RecentlyUsedWorkflows, _SyncLock);
    }

    #endregion

    public IList<WorkflowViewModel> Workflows { get; }

    public IList<WorkflowViewModel> RecentlyUsedWorkflows { get; }

    public async Task LoadWorkflowsAsync()
    {
        // Materialized to a list because InitializeSortedWorkflows searches it once per MRU id and
        // filters it again afterwards.
        var libraryWorkflows = (await _LibraryManagerService.LoadLibraryWorkflows().ConfigureAwait(false)).ToList();
        // The order of these ids is kept as the order of RecentlyUsedWorkflows after the rebuild.
        var mruIds = _WorkflowPersister.GetMostRecentlyUsedWorkflows();

        // Load these into the model.
        InitializeSortedWorkflows(libraryWorkflows, mruIds);

        // Notify status.
        _Messenger.Send(new WorkflowsLoadedMessage());
    }

    /// <summary>
    /// An iterator, so each enumeration builds a fresh output node through the service provider and
    /// a fresh view model; the only preset yielded is a console workflow holding one standard
    /// output node.
    /// </summary>
    public IEnumerable<WorkflowViewModel> GetBuiltInPresets() 
    {
        // Console
        var outputNode = ActivatorUtilities.CreateInstance<StandardOutputNode>(_Provider);
        outputNode.OutputCodec = OutputCodec.Standard;
        var consolePreset = new WorkflowViewModel(_Messenger)
        {
            Name = _StringLocalizer.GetString(LocalizationKey.Workflow_Preset1_Text),
            Nodes = new ObservableCollection<INode> { outputNode },
            PersistenceId = _DefaultWorkflowId
        };

        yield return consolePreset;
    }

    public async Task<bool> ExportWorkflowAsync(WorkflowViewModel workflowViewModel)
    {
        if (!workflowViewModel.IsValid)
        {
            throw new ArgumentException("Workflow is not valid.", nameof(workflowViewModel));
        }

        // Prompt the user to select a path to save to.
        var path = await _DialogService.GetFileSavePath(new DialogData([SupportedDialogTypes.Workflow]));

        // A null or empty path means the save dialog was cancelled; nothing is written and no
        // error dialog is shown.
        if (string.IsNullOrEmpty(path))
        {
            // no-op, the user cancelled.
            return false;
        }

        // Deep-clone the workflow to export it in an OFF state.
        var workflow = _Serializer.Deserialize<WorkflowViewModel>(_Serializer.Serialize(workflowViewModel));
        
        // Cleanup this instance.
        workflow.Name = Path.GetFileNameWithoutExtension(path);
        // Only the clone gets the file name and the empty id, so the exported file carries no
        // library identity and the caller's view model is left as it was.
        workflow.PersistenceId = Guid.Empty;

        var result = await _LibraryManagerService.SaveWorkflowAsync(workflow, path).ConfigureAwait(false);

        // The first element of the tuple from SaveWorkflowAsync decides the outcome; when it is
        // false, an export error dialog is shown and false is returned.
        if (result.Item1)
        {
            return true;
        }

        await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_ExportingWorkflow_Text))
                .ConfigureAwait(false);

        return false;
    }

    public async Task<List<WorkflowViewModel>?> ImportWorkflowAsync(FileInfo workflowFile)
    {
        List<WorkflowViewModel> list = [];
        // Uses LoadWorkflow, not ImportWorkflow as the dialog overload does, and the result is not
        // added to either list here; it appears only if the reload below gets it back from the
        // library.
        var viewModel = await _LibraryManagerService.LoadWorkflow(workflowFile.FullName).ConfigureAwait(false);

        if (viewModel is null)
        {
            await _DialogService.ShowMessageAsync(
                        _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                        _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_ImportingWorkflow_Text))
                    .ConfigureAwait(false);

            // On a failed load the lists are not reloaded and the caller gets null rather than an
            // empty list.
            return null;
        }

        list.Add(viewModel);

        // Re-sort
        await LoadWorkflowsAsync().ConfigureAwait(false);

        return list;
    }

    public async Task<List<WorkflowViewModel>?> ImportWorkflowAsync()
    {
        List<WorkflowViewModel> list = [];
        // An empty selection returns null without a dialog, which ImportWorkflowsAsync reports as
        // false.
        var files = _DialogService.GetFilesFromUser(new DialogData([SupportedDialogTypes.WorkflowOrId]));
        if (files.Count == 0)
        {
            return null;
        }

        // Loop over all files and import them.
        foreach (FileInfo workflowFile in files)
        {
            var viewModel = await _LibraryManagerService.ImportWorkflow(workflowFile.FullName).ConfigureAwait(false);

            // The entry is added before the null check, but a null result returns null for the
            // whole call, so callers never see a list holding null; files earlier in the loop have
            // already gone through ImportWorkflow, and the reload is skipped.
            list.Add(viewModel);

            if (viewModel is null)
            {
                await _DialogService.ShowMessageAsync(
                            _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
                            _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_ImportingWorkflow_Text))
                        .ConfigureAwait(false);

                return null;
            }
        }

        // Re-sort
        await LoadWorkflowsAsync().ConfigureAwait(false);

        return list;
    }

    public async Task<bool> DeleteWorkflowAsync(WorkflowViewModel workflow)
    {
        // Read-only workflows are never removed; they get an informational dialog and false
        // instead.
        if (!workflow.ReadOnly)
        {
            var result = await _DialogService.ShowMessageAsync(
                        _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_DeleteWorkflow_Title_Text),
                        _StringLocalizer
                            .GetString(LocalizationKey.Workflow_Dialog_DeleteWorkflow_DeletePrompt_Text, workflow.Name),
                        MessageDialogStyle.AffirmativeAndNegative)
                    .ConfigureAwait(false)
                == MessageDialogResult.Affirmative;

            if (!result)
            {
                return false;
            }

            // True is returned once the user confirms, even when the library reports nothing
            // removed, because RemoveWorkflowFromDisk does not pass that result back.
            await RemoveWorkflowFromDisk(workflow).ConfigureAwait(false);

            return true;
        }

        await _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_DeleteWorkflow_Title_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_DeleteWorkflow_Body_Text))
                .ConfigureAwait(false);

        return false;
    }

    /// <summary>
    /// Runs on the thread pool and takes _SyncLock for the list edit. Matching is by PersistenceId,
    /// so every entry sharing the id leaves Workflows, while RecentlyUsedWorkflows is not touched.
    /// </summary>
    public Task RemoveWorkflowFromDisk(WorkflowViewModel workflow) => Task.Run(() =>
    {
        // Remove this item from the library (if it is there)
        if (_LibraryManagerService.RemoveWorkflowFromLibrary(workflow))
        {
            lock (_SyncLock)
            {
                Workflows.RemoveWhere(x => x.PersistenceId == workflow.PersistenceId);
            }
        }
    });

    public async Task<T?> CreateWorkflowAsync<T>(string? name = default) where T : WorkflowViewModel
    {
        string? workflowName;

        // Get the workflow name.
        if (!string.IsNullOrEmpty(name))
        {
            // A whitespace-only name passes the IsNullOrEmpty test and skips the dialog, then is
            // refused by the IsNullOrWhiteSpace check below.
            workflowName = name;
        }
        else
        {
            workflowName = await _DialogService.GetStringInputAsync(
                _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_CreateWorkflow_Title_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_CreateWorkflow_Body_Text))
                .ConfigureAwait(false);
        }

        if (string.IsNullOrWhiteSpace(workflowName))
        {
            // No-OP; the user cancelled.
            return null;
        }

        // Ordinal and case-insensitive, so if the localized default name were "Main", both "main"
        // and "MAIN" are refused and null is returned.
        if (string.Equals(
                _StringLocalizer.GetString(LocalizationKey.Workflow_DefaultWorkflowName_Text),
                workflowName, StringComparison.OrdinalIgnoreCase))
        {
            // no-op; can't save with the default workflow name.
            return null;
        }

        // Built through the service provider, so constructor parameters of T are resolved from
        // registered services.
        var viewModel = ActivatorUtilities.CreateInstance<T>(_Provider);
        viewModel.Name = workflowName;

        // A null path leaves the file location to the library service.
        var result = await _LibraryManagerService.SaveWorkflowAsync(viewModel, null).ConfigureAwait(false);

        if (result.Item1)
        {
            // Appended at the end, not in name order; alphabetical order comes back only on the
            // next LoadWorkflowsAsync.
            Workflows.Add(viewModel);

            return viewModel;
        }
        
        return null;
    }

    /// <summary>
    /// Saves the given workflow to the library under the given name, asking for one when none is given or the
    /// caller lets the user edit it; the same names are refused as when a new workflow is created.
    /// </summary>
    public async Task<T?> CreateWorkflowAsync<T>(T workflowViewModel, string? name = null, bool editName = false) where T : WorkflowViewModel
    {
        var workflowName = name;
        // editName forces the dialog even when a usable name was passed; SaveWorkflowAsync sets it
        // so the user can confirm or change the current name.
        if (editName || string.IsNullOrWhiteSpace(workflowName))
        {
            workflowName = await _DialogService.GetStringInputAsync(
                _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_CreateWorkflow_Title_Text),
                    _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_CreateWorkflow_Body_Text))
                .ConfigureAwait(false);
        }

        // The same refusals as the parameterless overload: blank input, which includes a cancelled
        // dialog, or the localized default name, compared without case.
        if (string.IsNullOrWhiteSpace(workflowName)
            || string.Equals(_StringLocalizer.GetString(LocalizationKey.Workflow_DefaultWorkflowName_Text), workflowName, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // Set before saving, so after a save not reported as new the view model keeps the new name
        // although null is returned.
        workflowViewModel.Name = workflowName;
        var result = await _LibraryManagerService.SaveWorkflowAsync(workflowViewModel, null).ConfigureAwait(false);
        // Only a save reported as new adds the workflow to Workflows; otherwise null is returned,
        // which SaveWorkflowAsync turns into false.
        if (result.IsNewWorkflow)
        {
            Workflows.Add(workflowViewModel);
            return workflowViewModel;
        }

        return null;
    }

    public async Task<bool> SaveWorkflowAsync(WorkflowViewModel workflowViewModel)
        => await CreateWorkflowAsync(workflowViewModel, workflowViewModel.Name, editName: true).ConfigureAwait(false) is not null;

    /// <summary>
    /// Null, from a cancel or a failed file, and an empty list both give false.
    /// </summary>
    public async Task<bool> ImportWorkflowsAsync()
        => (await ImportWorkflowAsync().ConfigureAwait(false))?.Count > 0;

    public void PersistWorkflow(WorkflowViewModel workflow)
    {
        // The persister is updated first and then read back, so the list moves below follow
        // whatever order and length it keeps.
        _WorkflowPersister.PersistRecentlyUsedWorkflow(workflow.PersistenceId);
        var mruIds = _WorkflowPersister.GetMostRecentlyUsedWorkflows();

        // Allocate/Evaluate workflows to sorted lists.
        foreach (var x in Workflows.Where(x => mruIds.Contains(x.PersistenceId)).ToList())
        {
            // Remove from the library (it will be restored from the other list).
            Workflows.Remove(x);

            // Update the list.
            RecentlyUsedWorkflows.Add(x);
        }

        // Both loops enumerate a ToList snapshot, since removing from a collection while
        // enumerating it directly would throw. Items moved back are appended to Workflows, not
        // sorted by name.
        foreach (var x in RecentlyUsedWorkflows.Where(x => !mruIds.Contains(x.PersistenceId)).ToList())
        {
            // Remove from the library (it will be restored from the other list).
            RecentlyUsedWorkflows.Remove(x);

            // Update the list.
            Workflows.Add(x);
        }

        // Assign the MruIndex (starts at 0)
        foreach (var x in RecentlyUsedWorkflows)
        {
            // After the two loops every item here has its id in mruIds, so IndexOf never gives -1;
            // with ids [B, A], B gets 0 and A gets 1. Only this value carries the rank, because
            // items were appended without reordering.
            x.MruSortOrder = mruIds.IndexOf(x.PersistenceId);
        }
    }

    /// <summary>
    /// Rebuilds both lists from scratch: the default workflow always goes first in Workflows, MRU
    /// entries follow the persisted id order, and ids with no matching library workflow are
    /// skipped.
    /// </summary>
    private void InitializeSortedWorkflows(
        ICollection<WorkflowViewModel> workflows,
        IList<Guid> persistedWorkflowIds)
    {
        // Clear the two lists
        RecentlyUsedWorkflows.Clear();
        Workflows.Clear();

        // Add the default workflow
        Workflows.Add(WorkflowViewModel.CreateDefault());

        // Find and copy the non-default preset templates into the MRU.
        foreach (var id in persistedWorkflowIds)
        {
            // FirstOrDefault means that when two library workflows share an id, only the first one
            // found joins the MRU list.
            WorkflowViewModel? output = workflows.FirstOrDefault(x => x.PersistenceId.Equals(id));
            if (output is not null)
            {
                RecentlyUsedWorkflows.Add(output);
            }
        }

        // Default workflows
        var defaultConsolePersistenceIds = new List<Guid>(3)
        {
            new("4E6F7465-7061-6448-56E3-46524F4D5052"),
            new("41727469-6669-6369-616C-247374796C65"),
            new("60927AF5-964F-4483-94FD-62F5F1596DCD")
        };

        // All the other non-default workflows go to the library.
        var libraryWorkflow = workflows
            .Where(x => !persistedWorkflowIds.Contains(x.PersistenceId))
            .OrderBy(y => y.Name.ToUpperInvariant())
            .ToList();

        // Add the workflows.
        Workflows.AddRange(libraryWorkflow
            .Where(x => !defaultConsolePersistenceIds.Contains(x.PersistenceId)));
    }

    /// <summary>
    /// GetRequiredService throws for an unregistered type, while a registered service that is not
    /// an INode gives null through the as-cast.
    /// </summary>
    public INode? CreateNode(Type nodeType) => _Provider.GetRequiredService(nodeType) as INode;

    public INode DuplicateNode(INode node)
    {
        ArgumentNullException.ThrowIfNull(node);

        // A serializer round trip gives a deep copy; the steps below then clear its location and
        // every connection, so the duplicate is placed fresh and linked to no other node.
        INode newNode = _Serializer.Deserialize<INode>(_Serializer.Serialize(node));
        if (newNode is IHaveLocation haveLocation)
        {
            haveLocation.DesiredLocation = new();
        }

        // Remove all Inputs.
        if (newNode is IHaveInputNodes hasInputs)
        {
            hasInputs.Inputs.Clear();
        }

        // Remove Output
        if (newNode is IHaveOutputNode hasOutput)
        {
            hasOutput.Output = null;
        }

        // Remove Outputs.
        if (newNode is IHaveOutputNodes hasOutputs)
        {
            // Outputs may be null, hence the null-conditional; Inputs is cleared without that
            // guard.
            hasOutputs.Outputs?.Clear();
        }

        return newNode;
    }

    public async Task<WorkflowViewModel?> LoadExistingWorkflow(WorkflowViewModel workflow)
    {
        // Passes through to the library service without touching either list.
        return await _LibraryManagerService.LoadExistingWorkflowAsync(workflow).ConfigureAwait(false);
    }

    public async Task<WorkflowViewModel?> OverwriteWorkflow(WorkflowViewModel workflowViewModel)
    {
        if (!workflowViewModel.IsValid)
        {
            throw new ArgumentException("Workflow is not valid.", nameof(workflowViewModel));
        }

        var workflow = await _LibraryManagerService.LoadExistingWorkflowAsync(workflowViewModel).ConfigureAwait(false);
        if (workflow is not null)
        {
            // A read-only stored copy blocks the overwrite with an informational dialog, before
            // anything is removed.
            if (workflow.ReadOnly)
            {
                await _DialogService.ShowMessageAsync(
                            _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_OverwriteWorkflow_Title_Text),
                            _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_OverwriteWorkflow_Body_Text))
                        .ConfigureAwait(false);

                return null;
            }

            // Remove the existing copy before saving the new one.
            if (_LibraryManagerService.RemoveWorkflowFromLibrary(workflow))
            {
                // Drops the old entry from Workflows; the saved view model is not added back here,
                // so the list shows it again only after a reload.
                Workflows.RemoveWhere(x => x.PersistenceId == workflow.PersistenceId);
            }
        }

        // Reached also when no stored copy was found, so this then saves the workflow as a new
        // entry.
        var result = await _LibraryManagerService.SaveWorkflowAsync(workflowViewModel, null).ConfigureAwait(false);
        if (result.Item1)
        {
            // Returns the same instance that was passed in, not the copy loaded from the library.
            return workflowViewModel;
        }

        await _DialogService.ShowMessageAsync(   
            _StringLocalizer.GetString(LocalizationKey.Dialog_ErrorTitle_Text),
            _StringLocalizer.GetString(LocalizationKey.Workflow_Dialog_Error_SavingWorkflow_Text))
        .ConfigureAwait(false);

        return null;
    }
}

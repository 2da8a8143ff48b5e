using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using INPUT.ViewModels;

namespace INPUT.Interfaces;

/// <summary>
/// Reads and writes workflows in the library on disk.
/// </summary>
public interface ILibraryManagerService
{
    /// <summary>
    /// Null when the file cannot be read as a workflow.
    /// </summary>
    Task<WorkflowViewModel?> ImportWorkflow(string path);

    Task<IEnumerable<WorkflowViewModel>> LoadLibraryWorkflows();

    /// <summary>
    /// When the workflow is not new, ExistingWorkflowId names the one it matched; a null path saves
    /// to the default location.
    /// </summary>
    Task<(bool IsNewWorkflow, Guid ExistingWorkflowId)> SaveWorkflowAsync(WorkflowViewModel workflow, string? path = null);

    /// <summary>
    /// Reloads from disk the full state of a workflow that is already listed.
    /// </summary>
    Task<WorkflowViewModel> LoadExistingWorkflowAsync(WorkflowViewModel workflow);

    Task<WorkflowViewModel?> LoadWorkflow(string path);

    /// <summary>
    /// Remove the given workflow from the libary, but keep it on disk for recent workflows persistence.
    /// </summary>
    bool RemoveWorkflowFromLibrary(WorkflowViewModel workflow);
}

/*
 * Contract for managing workflows: the full and recently used lists, built-in presets, loading,
 * saving, exporting, importing, deleting and creating workflows, and creating nodes by type or
 * duplicating them. Nullable results let callers detect when no workflow or node came back. The
 * creation methods are generic, so each result keeps the caller's WorkflowViewModel subtype.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using INPUT.ViewModels;
using INPUT.ViewModels.Nodes;

namespace INPUT.Interfaces;

public interface IWorkflowManager
{
    IList<WorkflowViewModel> Workflows { get; }
    IList<WorkflowViewModel> RecentlyUsedWorkflows { get; }

    IEnumerable<WorkflowViewModel> GetBuiltInPresets();

    Task LoadWorkflowsAsync();

    Task<WorkflowViewModel?> OverwriteWorkflow(WorkflowViewModel workflowViewModel);

    Task<WorkflowViewModel?> LoadExistingWorkflow(WorkflowViewModel workflow);

    Task<bool> SaveWorkflowAsync(WorkflowViewModel workflowViewModel);

    Task<bool> ExportWorkflowAsync(WorkflowViewModel workflowViewModel);

    Task<bool> ImportWorkflowsAsync();

    Task<List<WorkflowViewModel>> ImportWorkflowAsync();

    Task<List<WorkflowViewModel>> ImportWorkflowAsync(FileInfo workflowFile);

    INode? CreateNode(Type nodeType);

    INode? DuplicateNode(INode node);

    Task<bool> DeleteWorkflowAsync(WorkflowViewModel workflow);

    Task<T?> CreateWorkflowAsync<T>(string? name = null) where T : WorkflowViewModel;

    /// <summary>
    /// T is inferred from the view model passed in, so the result comes back as that same subtype.
    /// </summary>
    Task<T?> CreateWorkflowAsync<T>(T workflowViewModel, string? name = null, bool editName = false)
        where T : WorkflowViewModel;

    Task RemoveWorkflowFromDisk(WorkflowViewModel workflow);

    void PersistWorkflow(WorkflowViewModel workflow);
}

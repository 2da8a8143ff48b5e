/*
 * Contract for the file list, which holds file groups, tracks selected nodes and filtering, and
 * adds files or groups; its default Forget method removes the given nodes that a file list holds
 * and returns them.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using INPUT.ViewModels.Nodes;

namespace INPUT.Interfaces;

public interface IFileList
{
    IList<FileGroupInputNode> FileGroups { get; }
    IList<FileGroupInputNode> ActiveFileGroups { get; }

    IList<FileGroupInputNode> FilterFileGroups { get; }

    Task AddFilesToFileGroup(IEnumerable<BaseFileInputNode> inputNodes, FileGroupInputNode fileGroup);
    IEnumerable<IInputNode> GetSelectedNodes();

    void SetSelectedNodes(params IInputNode[] nodes);

    void AddGroups(IReadOnlyList<FileGroupInputNode> groups);
    bool IsFiltered { get; }

    /// <summary>
    /// Removes the given nodes that <paramref name="fileList"/> holds (each through its own remove command) and
    /// returns those removed.
    /// </summary>
    Task<IReadOnlyList<BaseInputNode>> Forget(IReadOnlyList<BaseInputNode> nodes, IFileList fileList)
    {
        // The matches are copied into a list before any removal runs, so remove commands that
        // change what the file list holds cannot change which nodes are picked; the order follows
        // nodes.
        List<BaseInputNode> forgotten = [.. nodes.Where(node => fileList.GetAllInputNodes().Contains(node))];
        forgotten.ForEach(node => node.RemoveCommand.Execute(null));
        // All the work runs synchronously and the result comes back in an already completed task,
        // which holds an empty list when no node matches.
        return Task.FromResult<IReadOnlyList<BaseInputNode>>(forgotten);
    }
}

/*
 * Runs an image sequence export over a list of input nodes and can be cancelled.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public interface IFileListExportImageSequenceService
{
    Task Execute(IReadOnlyList<IInputNode> nodes, CancellationToken token);
}

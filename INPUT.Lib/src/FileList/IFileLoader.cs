/*
 * Loads data for a read-only list of nodes, with optional settings and cancellation.
 */
using INPUT.Lib.NodeData;

namespace INPUT.Lib.FileList;

public interface IFileLoader
{
    Task LoadNodeData (IReadOnlyList<INodeData> nodes, FileLoaderSettings? settings = null, CancellationToken token = default);
}

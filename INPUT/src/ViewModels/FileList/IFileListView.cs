/*
 * Exposes the file list as a read-only tree of input node items.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public interface IFileListView
{
    public IReadOnlyList<TreeItem<IInputNode>> GetTree();
}

/*
 * Bundles dragged tree containers with their view-model nodes; each container's DataContext must
 * be an IInputNode, or Cast throws when the list is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MaterialDesignThemes.Wpf;
using INPUT.ViewModels.Nodes;

namespace INPUT.Controls.FileList
{
  public sealed class FileListDraggedData
  {
    public IReadOnlyList<IInputNode> Nodes { get; }

    public IReadOnlyList<TreeListViewItem> TreeItems { get; }

    public FileListDraggedData(IReadOnlyList<TreeListViewItem> treeItems)
    {
      TreeItems = treeItems;
      Nodes = treeItems.Select(x => x.DataContext).Cast<IInputNode>().ToList();
    }
  }
}

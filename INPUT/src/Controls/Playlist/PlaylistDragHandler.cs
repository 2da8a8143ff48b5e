/*
 * Handles drags from the playlist tree list. When a drag starts, it gathers the selected row
 * containers and wraps them, together with their data contexts, in PlaylistDraggedData, allowing
 * copy or move. One shared Instance also remembers which element is flagged as being dragged over.
 * The finish hook clears that flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using INPUT.ViewModels.Playlists;
using GongSolutions.Wpf.DragDrop;
using MaterialDesignThemes.Wpf;

namespace INPUT.Controls.Playlist;

public sealed class PlaylistDraggedData
{
    public IReadOnlyList<IPlaylistTreeItem> Nodes { get; }

    public IReadOnlyList<TreeListViewItem> TreeItems { get; }

    public PlaylistDraggedData(IReadOnlyList<TreeListViewItem> treeItems)
    {
        TreeItems = treeItems;
        // Cast throws if any row's DataContext is not an IPlaylistTreeItem. Nodes[i] belongs to
        // TreeItems[i].
        Nodes = treeItems.Select(x => x.DataContext).Cast<IPlaylistTreeItem>().ToList();
    }
}

public class PlaylistDragHandler : DefaultDragHandler
{
    public static PlaylistDragHandler Instance { get; } = new PlaylistDragHandler();

    /// <summary>
    /// Only one element is remembered at a time, and it is shared by every caller of Instance.
    /// </summary>
    private UIElement _DragOverItem;

    public void SetDragOver(UIElement targetElement)
    {
        if (_DragOverItem == targetElement)
            return;

        if (targetElement != null)
        {
            // The new element is remembered even when its ShowDragOver is false; it just isn't
            // flagged.
            if (DragDropEx.GetShowDragOver(targetElement))
                DragDropEx.SetIsDragOver(targetElement, true);
        }

        if (_DragOverItem != null)
        {
            DragDropEx.SetIsDragOver(_DragOverItem, false);
        }

        _DragOverItem = targetElement;
    }

    internal static IEnumerable<TreeListViewItem> GetSelected(TreeListView treeListView)
    {
        // Scans container indices from 0 and stops at the first index with no generated container.
        for (int i = 0; ; i++)
        {
            var item = treeListView.ItemContainerGenerator.ContainerFromIndex(i) as TreeListViewItem;
            if (item is null)
                yield break;
            if (item.IsSelected)
                yield return item;
        }
    }

    public override void StartDrag(IDragInfo dragInfo)
    {
        if (dragInfo.VisualSource is not TreeListView treeListView)
            return;

        var selected = GetSelected(treeListView).ToList();

        dragInfo.Data = new PlaylistDraggedData(selected);
        // Data was just assigned a non-null object, so Effects is Copy|Move here.
        dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
    }

    public override void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
    {
        base.DragDropOperationFinished(operationResult, dragInfo);

        // Clears the drag-over flag whatever the drop result was.
        SetDragOver(null);
    }
}

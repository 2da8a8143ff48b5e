using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.Utilities;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using MaterialDesignThemes.Wpf;
using CommunityToolkit.Mvvm.Messaging;
using System.Globalization;
using GongSolutions.Wpf.DragDrop;

namespace INPUT.Controls.FileList;

public partial class FileListDragDropHandler : DefaultDropHandler, IDropTarget
{
    private readonly ILocalizer _Localizer;
    private readonly IMessenger _Messenger;
    private readonly IFileList _FileList;

    private SemaphoreSlim DragOverSemaphore { get; } = new(1, 1);

    public static FileListDragDropHandler Instance { get; } = new FileListDragDropHandler();

    private static readonly SortStreamsCollectionConverter _StreamSortConverter = new SortStreamsCollectionConverter();

    public FileListDragDropHandler()
    {
        Locator.GetRequiredServices<ILocalizer, IMessenger, IFileList>(out _Localizer, out _Messenger, out _FileList);
    }

    public override void DragOver(IDropInfo dropInfo)
    {
        // Allow only one drag over operation at a time
        if (!DragOverSemaphore.Wait(0))
        {
            return;
        }

        try
        {
            DragOverImpl(dropInfo);
        }
        finally
        {
            DragOverSemaphore.Release();
        }
    }

    private void DragOverImpl(IDropInfo dropInfo)
    {
        FileListDragHandler.Instance.SetDragOver(dropInfo.VisualTargetItem!);
        // Reset first so a rejected drop shows the no-drop cursor rather than the last accepted
        // effect. Paths from outside are copied in; nodes from the tree are moved.
        dropInfo.Effects = DragDropEffects.None;

        if (dropInfo.Data is IDataObject data)
        {
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                dropInfo.Effects = DragDropEffects.Copy;
            }
        }
        else if (DetermineIsDragAccepted(dropInfo))
        {
            dropInfo.Effects = DragDropEffects.Move;
        }

        UpdateDragPreview(dropInfo);
    }

    public override void Drop(IDropInfo dropInfo)
    {
        // External data, such as files from the shell, comes as an IDataObject; moves within the
        // tree carry FileListDraggedData instead.
        if (dropInfo.Data is IDataObject data)
        {
            // If dropped data contains a list of file paths, send them on to be added at the drop position
            if (data.GetData(DataFormats.FileDrop) is string[] { Length: > 0 } paths)
            {
                var target = dropInfo.VisualTargetItem as TreeListViewItem;
                var tv = VisualTreeHelpers.FindAncestor<TreeListView>(target);
                var parentNode = tv?.GetParent(target?.DataContext) as FileGroupInputNode;

                // With no group found, the index stays 0 and the parent node may be null; the
                // message receiver handles that case.
                int index = 0;
                if (target?.DataContext is FileInputNode targetNode && parentNode is not null)
                {
                    // Items are inserted before the target file, or after it if the drop is on its
                    // lower half.
                    index = parentNode.Children.IndexOf(targetNode);
                    if (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
                    {
                        ++index;
                    }
                }
                else if (target?.DataContext is FileGroupInputNode group)
                {
                    // Append to a group
                    parentNode = group;
                    // The count of the group's children is the index after its last child.
                    index = group.Children.Count;
                }

                _Messenger.Send(new FileListPathsDropped(parentNode, index, paths));
            }
        }
        // Otherwise check if we can move nodes
        else if (DetermineIsDragAccepted(dropInfo))
        {
            // Each dragged item yields a remove action and an insert action; all are built before
            // any runs, so the target positions are read from the tree before the move changes it.
            MoveNodes(dropInfo);

            _Messenger.Send<ProjectItemChangedMessage>();
        }
    }

    void IDropTarget.DragLeave(IDropInfo dropInfo)
    {
        // Clears the effect so a drag that leaves the control doesn't keep showing an allowed
        // drop.
        dropInfo.Effects = DragDropEffects.None;
    }

    public static TreeListViewItem? GetParent(TreeListView treeView, TreeListViewItem item)
    {
        // Fast path. Get item's parent from item.Level, then get the TreeListViewItem control
        // that has that Level and is closest to it.

        if (item.Level <= 0)
            return null;

        // Containers are in display order, so the nearest earlier container one level up is the
        // parent. Returns null if none is found, for example when a container before it isn't
        // generated.
        var newLevel = item.Level - 1;
        var index = treeView.ItemContainerGenerator.IndexFromContainer(item);
        while (index >= 0)
        {
            var x = treeView.ItemContainerGenerator.ContainerFromIndex(index) as TreeListViewItem;
            if (x?.Level == newLevel)
            {
                return x;
            }

            index--;
        }

        return null;
    }

    /// <summary>
    /// Gets the index of an item in its parent.
    /// </summary>
    /// <returns>the index of the item in its parent, or -1 if there's no parent</returns>
    public static int GetIndexInParent(TreeListView treeView, TreeListViewItem item)
    {
        // Fast path. Get item's parent from item.Level, then get the TreeListViewItem control
        // that has that Level and is closest to it.

        if (item.Level <= 0)
            return -1;

        var newLevel = item.Level - 1;
        // Counts earlier siblings at the item's level until the parent is reached. For example,
        // with a parent at index 3 and the item at index 6 whose earlier siblings are at 4 and 5,
        // the result is 2. Deeper descendants of those siblings are skipped.
        var index = treeView.ItemContainerGenerator.IndexFromContainer(item) - 1;
        var result = 0;
        TreeListViewItem? container = null;
        while (index >= 0)
        {
            container = treeView.ItemContainerGenerator.ContainerFromIndex(index) as TreeListViewItem;
            if (container is null)
            {
                index--;
                continue;
            }

            if (container.Level == newLevel)
            {
                break;
            }

            if (container.Level == item.Level)
            {
                result++;
            }

            index--;
        }

        // A negative index means the loop ran out without meeting the parent, so no index can be
        // given.
        if (index >= 0)
        {
            return result;
        }

        return -1;
    }

    private void MoveNodes(IDropInfo dropInfo)
    {
        var insert = dropInfo.InsertPosition;

        // Visual target will be null on window resizing
        if (dropInfo.VisualTarget is not TreeListView treeListView)
        {
            return;
        }

        // Items whose move or insert action can't be determined are dropped as a pair, so a node
        // is never removed without being inserted again.
        var items = GetDraggedItems(treeListView, dropInfo).SelectMany(
            (draggedItem) =>
            {
                Action? insertMethod = null;
                var moveNodeMethod = DetermineMoveMethod(draggedItem, out var movedNode);
                if (movedNode is not null)
                {
                    insertMethod = DetermineInsertMethod(movedNode);
                }

                if (moveNodeMethod is null || insertMethod is null)
                {
                    // An empty result adds no actions for this item.
                    return Array.Empty<Action>();
                }

                return new Action[]
                {
                    moveNodeMethod,
                    insertMethod
                };
            }).ToList();

        // Actions run in order, so each node is taken out of its old place before it is inserted
        // at the drop position.
        items.ForEach(x => x());

        Action? DetermineInsertMethod(BaseInputNode movedNode)
        {
            if (TryGetFileGroupMoveMethod(movedNode, out var groupMoveMethod))
            {
                return groupMoveMethod;
            }

            TreeListViewItem? pivot = null;
            var insert = dropInfo.InsertPosition;

            // Walks from the target up through its ancestors; the first non-group item becomes the
            // pivot, and the first group above it receives the node next to the pivot.
            foreach (var currentTVI in GetTargetItemAndParents(treeListView, dropInfo))
            {
                var targetGroup = currentTVI.DataContext as FileGroupInputNode;
                if (targetGroup is null)
                {
                    pivot = currentTVI;
                    continue;
                }

                if (insert.HasFlag(RelativeInsertPosition.TargetItemCenter) && pivot is null)
                {
                    return () => targetGroup.Children.Add(movedNode);
                }

                // If the group is expanded, inserting after it puts the node first among its children
                if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem) && targetGroup.IsItemExpanded && pivot is null)
                {
                    return () => targetGroup.Children.Insert(0, movedNode);
                }

                if (pivot is null)
                {
                    pivot = currentTVI;
                    // With no pivot, the group itself is the pivot and the node goes beside it in
                    // the group's parent; that parent is null for a top-level group, so the walk
                    // continues upward.
                    targetGroup = GetParent(treeListView, currentTVI)?.DataContext as FileGroupInputNode;
                }

                if (targetGroup is not null)
                {
                    var targetContext = pivot.DataContext;
                    // The index is looked up when the action runs, after the node has been
                    // removed, so removing it from the same group earlier doesn't leave the insert
                    // one slot off.
                    return () =>
                    {
                        if (targetContext is BaseInputNode targetNode)
                        {
                            var index = targetGroup.Children.IndexOf(targetNode);
                            if (index >= 0)
                            {
                                if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem))
                                {
                                    index++;
                                }

                                targetGroup.Children.Insert(index, movedNode);
                                return;
                            }
                        }

                        targetGroup.Children.Add(movedNode);
                    };
                }
            }

            // Reached only when no enclosing group was found, so the node can't be placed.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            return null;
        }

        // Takes the dragged node out of its group, or a top-level group out of the list. The parent
        // is looked up when the action runs, since earlier actions may have changed the containers.
        Action? DetermineMoveMethod(TreeListViewItem draggedItem, out BaseInputNode? movedNode)
        {
            movedNode = draggedItem.DataContext as BaseInputNode;
            if (movedNode is FileGroupInputNode movedGroup && GetParent(treeListView, draggedItem) is null)
            {
                return () => _FileList.FileGroups.Remove(movedGroup);
            }

            if (movedNode is not { } node)
            {
                return null;
            }

            return () =>
            {
                if (GetParent(treeListView, draggedItem)?.DataContext is FileGroupInputNode parentGroup)
                {
                    parentGroup.Children.Remove(node);
                }
            };
        }

        bool TryGetFileGroupMoveMethod(BaseInputNode movedNode, [NotNullWhen(true)] out Action? action)
        {
            action = null;
            var target = dropInfo.VisualTargetItem as TreeListViewItem;

            if (movedNode is not FileGroupInputNode movedGroup)
            {
                return false;
            }

            // File groups are only moved among the top-level items
            if (target is not null && GetParent(treeListView, target) is not null)
            {
                return false;
            }

            if (insert.HasFlag(RelativeInsertPosition.TargetItemCenter))
            {
                return false;
            }

            // After an expanded group the drop point is inside its children, which a group can't
            // move into.
            if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem) && target is not null && target.IsExpanded)
            {
                return false;
            }

            var targetDataContext = target?.DataContext;
            // The index is looked up when the action runs, after the group has been removed from
            // its old position.
            action = () =>
            {
                if (targetDataContext is FileGroupInputNode targetGroup)
                {
                    var index = _FileList.FileGroups.IndexOf(targetGroup);
                    if (index >= 0)
                    {
                        if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem))
                        {
                            index++;
                        }

                        _FileList.FileGroups.Insert(index, movedGroup);
                        return;
                    }
                }

                // With no group under the drop point, or one no longer in the list, the group is
                // appended at the end.
                _FileList.FileGroups.Add(movedGroup);
            };
            return true;
        }
    }

    /// <summary>
    /// Gets the ancestors of an item in a <see cref="TreeListView"/>, nearest first.
    /// </summary>
    private static IEnumerable<TreeListViewItem> GetParents(TreeListView treeListView, TreeListViewItem item)
    {
        var generator = treeListView.ItemContainerGenerator;
        var index = generator.IndexFromContainer(item);
        var level = item.Level;

        // Each time a container one level up is found, the level goes down by one, so each
        // ancestor is returned once, nearest first, ending at the top level.
        while (index >= 0)
        {
            if (generator.ContainerFromIndex(index) is TreeListViewItem container && container.Level == level - 1)
            {
                yield return container;
                level--;
            }

            index--;
        }
    }

    /// <summary>
    /// Gets the drop target item followed by its ancestors.
    /// </summary>
    internal static IEnumerable<TreeListViewItem> GetTargetItemAndParents(TreeListView treeListView, IDropInfo dropInfo)
    {
        if (dropInfo.VisualTargetItem is not TreeListViewItem target)
        {
            yield break;
        }

        yield return target;

        foreach (var parent in GetParents(treeListView, target))
        {
            yield return parent;
        }
    }

    private void UpdateDragPreview(IDropInfo dropInfo)
    {
        dropInfo.DropTargetAdorner = typeof(FileListDropAdorner);

        // The adorner is set even when there is no preview control.
        if (DragPreviewContentControl.Current is not { } preview)
        {
            return;
        }

        // With no target item the preview points at the last group, where group drops are
        // appended. This needs at least one group to exist.
        preview.DropTarget = dropInfo.TargetItem ?? _FileList.FileGroups.Last();
        preview.IsDropPossible = dropInfo.Effects != DragDropEffects.None && dropInfo.InsertPosition != RelativeInsertPosition.None;

        var allFileGroups = dropInfo.DragInfo.Data is FileListDraggedData { Nodes: var nodes } && nodes.All(x => x is FileGroupInputNode);

        var isInsert = dropInfo.TargetItem is FileGroupInputNode;

        var targetTVI = dropInfo.VisualTargetItem as TreeListViewItem;
        var targetExpanded = targetTVI is not null && targetTVI.IsExpanded;
        string? text = dropInfo.Effects switch
        {
            DragDropEffects.Copy when isInsert => _Localizer.GetString(LocalizationKey.FileList_DragDropCopyToFolder_Text),
            DragDropEffects.Copy when dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem) => _Localizer.GetString(LocalizationKey.FileList_DragDropCopyAfter_Text),
            DragDropEffects.Copy => _Localizer.GetString(LocalizationKey.FileList_DragDropCopyBefore_Text),
            DragDropEffects.Move when allFileGroups && dropInfo.InsertPosition == RelativeInsertPosition.BeforeTargetItem => _Localizer.GetString(LocalizationKey.FileList_DragDropMoveBefore_Text),
            DragDropEffects.Move when allFileGroups && !targetExpanded && dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem => _Localizer.GetString(LocalizationKey.FileList_DragDropMoveAfter_Text),
            DragDropEffects.Move when isInsert => _Localizer.GetString(LocalizationKey.FileList_DragDropMoveToFolder_Text),
            DragDropEffects.Move when dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem) => _Localizer.GetString(LocalizationKey.FileList_DragDropMoveAfter_Text),
            DragDropEffects.Move => _Localizer.GetString(LocalizationKey.FileList_DragDropMoveBefore_Text),
            _ => null
        };

        preview.DropActionText = text;
    }

    private static bool DetermineIsDragAccepted(IDropInfo dropInfo) =>
        dropInfo.VisualTarget is TreeListView treeListView
        && DetermineIsDragAccepted(dropInfo, treeListView, dropInfo.DragInfo?.VisualSourceItem as FrameworkElement, dropInfo.VisualTargetItem as FrameworkElement);

    /// <summary>
    /// Determines whether the dragged item can be dropped on the target item.
    /// </summary>
    private static bool DetermineIsDragAccepted(IDropInfo dropInfo, TreeListView treeListView, FrameworkElement? sourceItem, FrameworkElement? targetItem)
    {
        // An item dropped on itself or on a descendant would have to be inserted into its own
        // subtree.
        if (sourceItem is TreeListViewItem draggedTVI && targetItem is TreeListViewItem targetTVI)
        {
            // Can't drop an item onto itself or onto one of its descendants
            if (draggedTVI == targetTVI || GetParents(treeListView, targetTVI).Contains(draggedTVI))
            {
                return false;
            }
        }

        if (sourceItem is null)
        {
            return false;
        }

        var sourceContext = sourceItem.DataContext;

        // Streams can't be dragged
        if (sourceContext is StreamInputNode)
        {
            return false;
        }

        // With no target item, only file groups are accepted; they are appended to the top-level
        // list.
        if (targetItem is null)
        {
            return sourceContext is FileGroupInputNode;
        }

        var targetContext = targetItem.DataContext;
        if (targetContext is StreamInputNode targetStream)
        {
            return DetermineIfStreamInsertionIsAccepted(targetStream, dropInfo);
        }

        if (sourceContext is BaseFileInputNode && targetContext is FileGroupInputNode)
        {
            // A top-level group only accepts drops onto its center
            if (targetItem is TreeListViewItem groupTVI && GetParent(treeListView, groupTVI) is null)
            {
                return dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter);
            }

            return true;
        }

        if (sourceContext is FileGroupInputNode && targetContext is FileGroupInputNode)
        {
            return true;
        }

        // Any other node target accepts placement beside it, but not into its center.
        return targetContext is BaseInputNode
            && (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem) || dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem));
    }

    internal static bool DetermineIfStreamInsertionIsAccepted(StreamInputNode streamNode, IDropInfo dropInfo)
    {
        // Only allow inserting after the last stream of a file, in view order
        var lastStream = ((IEnumerable)_StreamSortConverter.Convert(streamNode.FileNode.Children, typeof(ICollectionView), null!, CultureInfo.CurrentCulture))
            .OfType<StreamInputNode>()
            .LastOrDefault();

        return lastStream == streamNode && dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem);
    }

    /// <summary>
    /// Gets the list of currently dragged items in a <see cref="TreeListView"/>,
    /// excluding items whose parents are contained in the list.
    /// </summary>
    /// <param name="treeListView">The <see cref="TreeListView"/> the items are dragged in.</param>
    /// <param name="dropInfo">Data about the current drop.</param>
    private static IReadOnlyList<TreeListViewItem> GetDraggedItems(TreeListView treeListView, IDropInfo dropInfo)
    {
        // Make a copy since IDragInfo.SourceItems is a reference
        var items = (
            from x in (dropInfo.DragInfo?.Data as FileListDraggedData)?.TreeItems ?? []
            select x
            ).ToList();

        // When several nodes are selected and dragged, we want to move the parents not the children.
        // This is easier if you think about what happens if you don't do it.
        // For example, if dragging:
        //      -A [selected]
        //          -1 [selected]
        //      -B
        // and drop on B. We only want to move A, not 1.
        items.RemoveWhere((x) => GetParent(treeListView, x) is { } parent && items.Contains(parent));
        return items;
    }
}

/*
 * Handles drag-over and drop for the playlist tree, where playlists sit at level 0 and their items
 * below them in one flat run of containers. DragOver and Drop both run the same acceptance check,
 * which rejects drops onto the dragged node or its descendants and allows only certain kinds of
 * node over certain kinds of target. DragOver also fills in the drag preview's target and action
 * text. Drop builds a remove action and an insert action for each dragged container, runs them in
 * order, and then sends ProjectItemChangedMessage. Parents are found by scanning backward through
 * container indexes for a shallower Level.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using CommunityToolkit.Mvvm.Messaging;

using GongSolutions.Wpf.DragDrop;

using INPUT.Controls.FileList;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Playlists;

using MaterialDesignThemes.Wpf;

namespace INPUT.Controls.Playlist;

public partial class PlaylistDragDropHandler : DefaultDropHandler, IDropTarget
{
	private readonly Properties.ILocalizer _Localizer;
	private readonly CommunityToolkit.Mvvm.Messaging.IMessenger _Messenger;
	private readonly INPUT.ViewModels.Playlists.IPlaylists _Playlists;
	/// <summary>
	/// Initial and maximum count of 1, so at most one DragOver body runs at a time.
	/// </summary>
	private SemaphoreSlim DragOverSemaphore { get; } = new SemaphoreSlim(1, 1);

	public PlaylistDragDropHandler()
	{
		Locator.GetRequiredServices<Properties.ILocalizer, CommunityToolkit.Mvvm.Messaging.IMessenger, INPUT.ViewModels.Playlists.IPlaylists>
		(
			out _Localizer,
			out _Messenger,
			out _Playlists
		);
	}

	public override void DragOver(IDropInfo dropInfo)
	{
		// Wait(0) does not block: if another DragOver is still running, this event is ignored and
		// its effects are left as they were.
		if (!DragOverSemaphore.Wait(0)) return;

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
		PlaylistDragHandler.Instance.SetDragOver(dropInfo.VisualTargetItem);
		// Starts at None so that a rejected drag shows no drop.
		dropInfo.Effects = DragDropEffects.None;

		if (!DetermineIsDragAccepted(dropInfo)) return;

		dropInfo.Effects = DragDropEffects.Move;
		UpdateDropPreview();

		void UpdateDropPreview()
		{
			dropInfo.DropTargetAdorner = typeof(FileListDropAdorner);

			var preview = DragPreviewContentControl.Current;
			if (preview is null) return;

			// When no row is under the pointer, the preview names the last playlist; Last() throws
			// if there are no playlists.
			preview.DropTarget = dropInfo.TargetItem ?? _Playlists.Playlists.Last();
			preview.IsDropPossible = dropInfo.Effects != DragDropEffects.None && dropInfo.InsertPosition != RelativeInsertPosition.None;
			// All() is true for an empty node list, so an empty PlaylistDraggedData counts as
			// playlists.
			var isPlaylistInList = dropInfo.DragInfo.Data is PlaylistDraggedData { Nodes: var v } && v.All(x => x is PlaylistViewModel);
			var isTargetPlaylist = dropInfo.TargetItem is PlaylistViewModel;

			// Check if we are hovering over a playlist node and if that playlist is expanded.
			var treeListViewItem = dropInfo.VisualTargetItem as TreeListViewItem;
			var isExpandedFolder = treeListViewItem != null && treeListViewItem.IsExpanded;

			string? actionText;
			if (dropInfo.Effects == DragDropEffects.Move)
			{
				// The before and after wording is used only when playlists are dragged; after an
				// expanded playlist, the text falls to the later branches instead.
				if (isPlaylistInList && dropInfo.InsertPosition == RelativeInsertPosition.BeforeTargetItem)
				{
					actionText = _Localizer.GetString(LocalizationKey.FileList_DragDropMoveBefore_Text);
				}
				else if (isPlaylistInList && !isExpandedFolder && dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem)
				{
					actionText = _Localizer.GetString(LocalizationKey.FileList_DragDropMoveAfter_Text);
				}
				else if (isTargetPlaylist)
				{
					actionText = _Localizer.GetString(LocalizationKey.FileList_DragDropMoveToFolder_Text);
				}
				else if (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
				{
					actionText = _Localizer.GetString(LocalizationKey.FileList_DragDropMoveAfter_Text);
				}
				else
				{
					actionText = _Localizer.GetString(LocalizationKey.FileList_DragDropMoveBefore_Text);
				}
			}
			else
			{
				actionText = null;
			}

			preview.DropActionText = actionText;
		}
	}

	public override void Drop(IDropInfo dropInfo)
	{
		// Checked again here because an ignored DragOver may have left the effects from an earlier
		// position.
		if (!DetermineIsDragAccepted(dropInfo)) return;
		MoveNodes(dropInfo);
		_Messenger.Send<ProjectItemChangedMessage>();
	}

	void IDropTarget.DragLeave(IDropInfo dropInfo)
	{
		dropInfo.Effects = DragDropEffects.None;
	}

	/// <summary>
	/// Walks back from the item's container index to the nearest container exactly one level up.
	/// With containers [P0, I0, I1, P1, I2] at levels [0, 1, 1, 0, 1], I2 at index 4 scans 4 and
	/// then 3 and returns P1; a level-0 item returns null.
	/// </summary>
	public static TreeListViewItem? GetParent(TreeListView treeView, TreeListViewItem item)
	{
		if (item.Level > 0)
		{
			var index = treeView.ItemContainerGenerator.IndexFromContainer(item);
			while (index >= 0)
			{
				var parent = treeView.ItemContainerGenerator.ContainerFromIndex(index) as TreeListViewItem;
				if (parent is not null && parent.Level == item.Level - 1) return parent;
				index -= 1;
			}
		}

		return null;
	}

	/// <summary>
	/// Counts same-level containers between the item and its parent and skips deeper ones. In the
	/// example above, I1 at index 2 sees I0 (count 1) and then P0, so it returns 1; a level-0 item,
	/// or one whose parent is never found, gives -1.
	/// </summary>
	public static int GetIndexInParent(TreeListView treeView, TreeListViewItem item)
	{
		if (item.Level > 0)
		{
			var index = treeView.ItemContainerGenerator.IndexFromContainer(item) - 1;
			var result = 0;
			while (index >= 0)
			{
				var parent = treeView.ItemContainerGenerator.ContainerFromIndex(index) as TreeListViewItem;
				if (parent is not null)
				{
					if (parent.Level == item.Level - 1) return result;
					if (parent.Level == item.Level) result += 1;
				}
				index -= 1;
			}
		}

		return -1;
	}

	private void MoveNodes(IDropInfo dropInfo)
	{
		var insert = dropInfo.InsertPosition;
		var targetElement = dropInfo.VisualTarget;
		if (targetElement is not TreeListView treeListView) return;

		// Each dragged container gives a remove action and an insert action, or nothing if either
		// one is null, so a node is never removed without being put back. All pairs are built
		// before any of them runs.
		var moveActions = GetDraggedItems(treeListView, dropInfo).SelectMany
		(
			draggedItem =>
			{
				var removeAction = GetRemoveAction(draggedItem, out var resultNode);
				var insertAction = resultNode is not null ? GetInsertAction(resultNode) : null;
				return removeAction is not null && insertAction is not null
					? new[] { removeAction, insertAction }
					: Array.Empty<Action>();
			}
		).ToList();

		moveActions.ForEach(x => x());

		Action? GetRemoveAction(TreeListViewItem movedItem, out IPlaylistTreeItem? resultNode)
		{
			resultNode = null;
			if (movedItem.DataContext is not IPlaylistTreeItem draggedItem) return null;
			resultNode = draggedItem;

			if (draggedItem is PlaylistViewModel movedList)
			{
				return () => _Playlists.Playlists.Remove(movedList);
			}

			if (draggedItem is PlaylistItemViewModel movedPlaylistItem)
			{
				return () =>
				{
					// The parent is looked up when the action runs, and it is matched by reference
					// against the top-level playlists.
					var parentList = _Playlists.Playlists.FirstOrDefault(x => ReferenceEquals(x, GetParent(treeListView, movedItem)?.DataContext as PlaylistViewModel));
					if (parentList is null) return;
					parentList.Items.Remove(movedPlaylistItem);
				};
			}

			return null;
		}

		Action? GetInsertAction(IPlaylistTreeItem movedNode)
		{
			if (TryGetPlaylistInsertAction(movedNode, out var playlistAction)) return playlistAction;

			if (movedNode is not PlaylistItemViewModel movedItem) return null;

			TreeListViewItem? referenceItem = null;
			var insertPosition = dropInfo.InsertPosition;

			// Visits the hovered container and then its ancestors, nearest first; a row that is
			// not a playlist becomes the reference item for positioning.
			foreach (var targetTreeItem in GetTargetItems(treeListView, dropInfo))
			{
				var targetGroup = targetTreeItem.DataContext as PlaylistViewModel;
				if (targetGroup is null)
				{
					referenceItem = targetTreeItem;
					continue;
				}

				// A drop on the center of a playlist row appends through AddItem, which takes the
				// item's Node rather than the view model.
				if (insertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter) && referenceItem is null)
				{
					return () => targetGroup.AddItem(movedItem.Node);
				}

				// Dropping after an expanded playlist puts the item first in that playlist.
				if (insertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem) && targetGroup.IsExpanded && referenceItem is null)
				{
					return () => targetGroup.Items.Insert(0, movedItem);
				}

				// When the hovered row is itself a playlist, it becomes the reference and its
				// parent becomes the group; for a top-level playlist that parent is null, so the
				// loop moves on.
				if (referenceItem is null)
				{
					referenceItem = targetTreeItem;
					targetGroup = GetParent(treeListView, targetTreeItem)?.DataContext as PlaylistViewModel;
				}

				if (targetGroup is not null)
				{
					var targetContext = referenceItem.DataContext;
					return () =>
					{
						if (targetContext is PlaylistItemViewModel target)
						{
							// The index is found when the action runs, so earlier removals in the
							// same drop are taken into account; if the reference is gone, the item
							// is appended.
							var targetIndex = targetGroup.Items.IndexOf(target);
							if (targetIndex >= 0)
							{
								if (insertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
								{
									targetIndex += 1;
								}
								targetGroup.Items.Insert(targetIndex, movedItem);
								return;
							}
						}

						targetGroup.Items.Add(movedItem);
					};
				}
			}

			// Reached when no ancestor gives a group; this breaks only under an attached debugger
			// and returns null, which drops the whole pair.
			if (Debugger.IsAttached) Debugger.Break();
			return null;
		}

		// Succeeds only for a moved playlist whose target row is top-level or absent, with the
		// pointer not over the center and not after an expanded playlist.
		bool TryGetPlaylistInsertAction(IPlaylistTreeItem movedNode, [NotNullWhen(true)] out Action? action)
		{
			action = null;
			var targetItem = dropInfo.VisualTargetItem as TreeListViewItem;
			if (movedNode is not PlaylistViewModel movedList) return false;

			if (targetItem is not null && GetParent(treeListView, targetItem) is not null) return false;
			if (insert.HasFlag(RelativeInsertPosition.TargetItemCenter)) return false;
			if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem) && targetItem is not null && targetItem.IsExpanded) return false;

			var targetDataContext = targetItem?.DataContext;
			action = () =>
			{
				if (targetDataContext is PlaylistViewModel target)
				{
					// With playlists [A, B, C] and C removed first, a drop after B gives index 1 +
					// 1 = 2, so C is appended after B; with no target row or an unknown target,
					// the list is appended to the end.
					var targetIndex = _Playlists.Playlists.IndexOf(target);
					if (targetIndex >= 0)
					{
						if (insert.HasFlag(RelativeInsertPosition.AfterTargetItem))
						{
							targetIndex += 1;
						}
						_Playlists.Playlists.Insert(targetIndex, movedList);
						return;
					}
				}

				_Playlists.Playlists.Add(movedList);
			};
			return true;
		}

		static IEnumerable<TreeListViewItem> GetTargetItems(TreeListView treeListView, IDropInfo dropInfo)
		{
			if (dropInfo.VisualTargetItem is not TreeListViewItem targetItem) yield break;

			yield return targetItem;

			foreach (var parent in GetParents(treeListView, targetItem))
			{
				yield return parent;
			}
		}
	}

	#region Internal helper methods

	/// <summary>
	/// Starts at the item's own index, which never matches level - 1, and lowers the target level
	/// after each match. This yields the parent, then the grandparent and so on, up to level 0.
	/// </summary>
	private static IEnumerable<TreeListViewItem> GetParents(TreeListView treeListView, TreeListViewItem item)
	{
		var level = item.Level;
		var generator = treeListView.ItemContainerGenerator;
		var index = generator.IndexFromContainer(item);
		while (index >= 0)
		{
			var parent = generator.ContainerFromIndex(index) as TreeListViewItem;
			if (parent is not null && parent.Level == level - 1)
			{
				level -= 1;
				yield return parent;
			}
			index -= 1;
		}
	}

	/// <summary>
	/// Any value of the wrong type becomes null, and the overload below treats that as a type
	/// mismatch.
	/// </summary>
	private static bool DetermineIsDragAccepted(IDropInfo dropInfo) =>
		DetermineIsDragAccepted(dropInfo, dropInfo.VisualTarget as TreeListView, dropInfo.DragInfo?.VisualSourceItem as FrameworkElement, dropInfo.VisualTargetItem as FrameworkElement);

	private static bool DetermineIsDragAccepted(IDropInfo dropInfo, TreeListView? treeListView, FrameworkElement? sourceItem, FrameworkElement? targetItem)
	{
		// Rejects dropping a container onto itself or onto any of its descendants.
		var isSameOrParentItem = sourceItem is TreeListViewItem { } movedItem
						&& targetItem is TreeListViewItem { } targetItemAsListItem
						&& (ReferenceEquals(movedItem, targetItemAsListItem)
							|| GetParents(treeListView!, targetItemAsListItem).Contains(movedItem));

		// Allowed cases: a playlist over empty space or next to another playlist; an item next to
		// another item; an item on the center of a playlist. Every other pair is rejected.
		var isSameType = (sourceItem?.DataContext, targetItem) switch
		{
			(PlaylistViewModel, null)
				or (PlaylistViewModel, { DataContext: PlaylistViewModel }) => dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter) == false,

			(PlaylistItemViewModel, { DataContext: PlaylistItemViewModel }) => dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter) == false,
			(PlaylistItemViewModel, { DataContext: PlaylistViewModel }) => dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter),
			(_, _) => false,
		};

		return !isSameOrParentItem && isSameType;
	}

	/// <summary>
	/// The predicate removes any dragged container whose direct parent is also being dragged, so
	/// the child moves with its playlist instead of being moved separately.
	/// </summary>
	private static IReadOnlyList<TreeListViewItem> GetDraggedItems(TreeListView treeListView, IDropInfo dropInfo)
	{
		var draggedPlaylistsData = dropInfo.DragInfo?.Data as PlaylistDraggedData;
		var items = (draggedPlaylistsData?.TreeItems ?? Array.Empty<TreeListViewItem>()).ToList();
		items.RemoveWhere
		(
			x =>
			{
				var parent = GetParent(treeListView, x);
				return parent is not null && items.Contains(parent);
			}
		);
		return items;
	}
	#endregion

	/// <summary>
	/// One shared handler; its services are resolved once, when the static property is first
	/// initialized.
	/// </summary>
	public static PlaylistDragDropHandler Instance { get; } = new PlaylistDragDropHandler();
}

/*
 * Supplies drag behaviour for a TreeListView file list: when a drag starts, the selected item
 * containers are wrapped in a FileListDraggedData payload that offers copy or move. The shared
 * Instance also tracks one highlighted drop-over element at a time through SetDragOver, and the
 * call with null when a drag finishes clears the last highlight.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using MaterialDesignThemes.Wpf;

namespace INPUT.Controls.FileList
{
  public class FileListDragHandler : DefaultDragHandler
  {
    public static FileListDragHandler Instance { get; } = new FileListDragHandler();

    private UIElement _DragOverItem;
    /// <summary>
    /// Moves the drag-over highlight: the new element is flagged only if its ShowDragOver is set,
    /// the previous one is always unflagged, and passing the current element again does nothing.
    /// </summary>
    public void SetDragOver( UIElement targetElement )
    {
      if ( _DragOverItem == targetElement )
      {
        return;
      }

      if ( targetElement != null )
      {
        if ( DragDropEx.GetShowDragOver( targetElement ) )
        {
          DragDropEx.SetIsDragOver( targetElement, true );
        }
      }

      if ( _DragOverItem != null )
      {
        DragDropEx.SetIsDragOver( _DragOverItem, false );
      }

      _DragOverItem = targetElement;
    }

    public override void StartDrag( IDragInfo dragInfo )
    {
      var treeListView = dragInfo.VisualSource as TreeListView;
      if ( treeListView == null )
      {
        return;
      }
      var selectedTreeItems = EnumerateSelectedItems( treeListView ).ToList();
      dragInfo.Data = new FileListDraggedData( selectedTreeItems );
      dragInfo.Effects =
        dragInfo.Data != null
        ? DragDropEffects.Copy | DragDropEffects.Move
        : DragDropEffects.None;
    }

    public override void DragDropOperationFinished( DragDropEffects operationResult, IDragInfo dragInfo )
    {
      base.DragDropOperationFinished( operationResult, dragInfo );

      SetDragOver( null );
    }

    internal static IEnumerable<TreeListViewItem> EnumerateSelectedItems( TreeListView treeListView )
    {
      // Scans containers by index and stops at the first index with no TreeListViewItem container,
      // such as past the last item or an item not yet realised.
      for ( int index = 0; ; index++ )
      {
        if ( !( treeListView.ItemContainerGenerator.ContainerFromIndex( index ) is TreeListViewItem container ) )
        {
          yield break;
        }

        if ( container.IsSelected )
        {
          yield return container;
        }
      }
    }
  }
}

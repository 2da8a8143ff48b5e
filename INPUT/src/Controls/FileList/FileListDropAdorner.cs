/*
 * Draws the drop insertion line for the file list, shifting and narrowing it by each item's tree
 * level, and draws nothing for a drop onto the centre of a file group.
 */
using System.Windows;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using INPUT.ViewModels.Nodes;
using INPUT.Views.Mapping.ProjectMap;
using MaterialDesignThemes.Wpf;

namespace INPUT.Controls.FileList
{
  public class FileListDropAdorner : DropInsertionAdorner
  {
    public const double LevelIndentSize = 16.0;

    public FileListDropAdorner( UIElement adornedElement, DropInfo dropInfo )
        : base( adornedElement, dropInfo )
    {
    }

    protected override Rect GetItemRectForAdornerData( UIElement itemContainer )
    {
      var itemRect = base.GetItemRectForAdornerData( itemContainer );

      if ( itemContainer is TreeListViewItem tlvi )
      {
        // Indent the drop cursor for child nodes
        var offset = tlvi.Level * LevelIndentSize;
        itemRect.Offset( offset, 0 );
        // Example: at Level 2 the line starts 32 units to the right and is 32 units narrower, so
        // its right edge stays where the base rectangle put it.
        itemRect.Size = new Size( itemRect.Width - offset, itemRect.Height );
      }

      return itemRect;
    }

    protected override void OnRender( DrawingContext drawingContext )
    {
      // only render the adorner for file group children
      if ( DropInfo.TargetItem is FileGroupInputNode &&
           DropInfo.InsertPosition.HasFlag( RelativeInsertPosition.TargetItemCenter ) )
      {
        // Returning before the base call leaves no insertion line for a centre drop onto a group.
        return;
      }

      base.OnRender( drawingContext );
    }
  }
}

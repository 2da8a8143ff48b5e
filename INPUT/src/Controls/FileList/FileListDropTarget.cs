/*
 * Behavior that sets the drag effect while data is dragged over the attached element: Copy when
 * the data yields file nodes, None otherwise.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Controls.FileList
{
  public class FileListDropTarget : Behavior<FrameworkElement>
  {
    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.DragOver += OnDragOver;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.DragOver -= OnDragOver;

      base.OnDetaching();
    }

    // set the drag effect for the drag operation
    private void OnDragOver( object sender, DragEventArgs e )
    {
      if ( INPUT.Utilities.DragDropMixins.GetFileNodes( e.Data ) != null )
      {
        e.Effects = DragDropEffects.Copy;
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }

      // Marking the event handled stops handlers further along the bubbling route from changing
      // the chosen effect.
      e.Handled = true;
    }
  }
}

/*
 * Simulates a drag on a GridSplitter by raising the three Thumb drag events in order, and defines
 * a private handler set that re-raises each drag phase from one thumb on an array of other thumbs,
 * using new event args with the same values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace INPUT.Adorners;

internal static class ThumbMixins
{
    public static void Drag(this GridSplitter thumb, double horizontalOffset, double verticalOffset)
    {
        ArgumentNullException.ThrowIfNull(thumb);

        // NaN or infinite offsets are rejected before any event is raised, so a failed call starts
        // no drag.
        if (double.IsNaN(horizontalOffset)
            || double.IsInfinity(horizontalOffset))
            throw new ArgumentOutOfRangeException(nameof(horizontalOffset));

        if (double.IsNaN(verticalOffset)
            || double.IsInfinity(verticalOffset))
            throw new ArgumentOutOfRangeException(nameof(verticalOffset));

        // Start and completion carry zero offsets; only the delta moves the splitter, as one step
        // of the given size.
        thumb.RaiseEvent(new DragStartedEventArgs(0, 0));
        thumb.RaiseEvent(new DragDeltaEventArgs(horizontalOffset, verticalOffset));
        thumb.RaiseEvent(new DragCompletedEventArgs(0, 0, false));
    }

    private sealed class OtherThumbsDragForwarder
    {
        /// <summary>
        /// Must be assigned before any handler runs, since a foreach over a null array throws.
        /// </summary>
        public Thumb[] otherThumbs;

        internal void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            foreach (var otherThumb in otherThumbs)
                otherThumb.RaiseEvent(new DragStartedEventArgs(e.HorizontalOffset, e.VerticalOffset));
        }

        internal void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            foreach (var otherThumb in otherThumbs)
                otherThumb.RaiseEvent(new DragDeltaEventArgs(e.HorizontalChange, e.VerticalChange));
        }

        internal void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            foreach (var otherThumb in otherThumbs)
                otherThumb.RaiseEvent(new DragCompletedEventArgs(e.HorizontalChange, e.VerticalChange, e.Canceled));
        }
    }
}

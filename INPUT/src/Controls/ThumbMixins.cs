using System.Windows.Controls.Primitives;

namespace INPUT.Controls;

public static class ThumbMixins
{
    /// <summary>
    /// Passes the thumb's drag on to the linked thumbs, so dragging a corner drags both of its
    /// sides.
    /// </summary>
    public static void LinkTo(this Thumb thumb, params Thumb[] linkedThumbs)
    {
        thumb.DragStarted += (_, e) =>
        {
            foreach (var linked in linkedThumbs)
                linked.RaiseEvent(new DragStartedEventArgs(e.HorizontalOffset, e.VerticalOffset));
        };
        thumb.DragDelta += (_, e) =>
        {
            foreach (var linked in linkedThumbs)
                linked.RaiseEvent(new DragDeltaEventArgs(e.HorizontalChange, e.VerticalChange));
        };
        thumb.DragCompleted += (_, e) =>
        {
            foreach (var linked in linkedThumbs)
                linked.RaiseEvent(new DragCompletedEventArgs(e.HorizontalChange, e.VerticalChange, e.Canceled));
        };
    }
}

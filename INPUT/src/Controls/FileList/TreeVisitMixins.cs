using System.Windows;
using System.Windows.Media;

namespace INPUT.Controls.FileList;

internal static class TreeVisitMixins
{
    /// <summary>
    /// The visual descendants of <paramref name="root"/> of type <typeparamref name="T"/>, level by
    /// level (breadth first), so a parent comes before its children.
    /// </summary>
    public static IEnumerable<T> VisitBfs<T>(this DependencyObject root) where T : DependencyObject
    {
        var queue = new Queue<DependencyObject>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
            {
                var child = VisualTreeHelper.GetChild(current, i);
                if (child is T match)
                {
                    yield return match;
                }

                queue.Enqueue(child);
            }
        }
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace INPUT.Utilities;

public static class VisualTreeHelpers
{
    /// <summary>
    /// The ancestors of the object, nearest first. The visual parent is followed; where there is
    /// none (e.g. the root of a popup's content) the logical parent is taken.
    /// </summary>
    public static IEnumerable<DependencyObject> GetAncestors(this DependencyObject dependencyObject)
    {
        var current = GetParent(dependencyObject);
        while (current is not null)
        {
            yield return current;
            current = GetParent(current);
        }
    }

    /// <summary>
    /// The nearest ancestor of type <typeparamref name="T"/> that the predicate accepts (any when
    /// it is null), or null. A miss is written to the debug output unless suppressed.
    /// </summary>
    public static T? FindAncestor<T>(this DependencyObject dependencyObject, Func<T, bool>? predicate = null, bool suppressDiagnostics = false)
        where T : DependencyObject
    {
        foreach (var ancestor in dependencyObject.GetAncestors())
        {
            if (ancestor is T match && (predicate is null || predicate(match)))
                return match;
        }

        if (!suppressDiagnostics)
            Debug.WriteLine($"No ancestor of type {typeof(T).Name} found above {dependencyObject}.");

        return null;
    }

    private static DependencyObject? GetParent(DependencyObject dependencyObject)
    {
        DependencyObject? parent = dependencyObject is Visual or Visual3D
            ? VisualTreeHelper.GetParent(dependencyObject)
            : null;
        return parent ?? LogicalTreeHelper.GetParent(dependencyObject);
    }
}

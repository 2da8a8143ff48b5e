/*
 * Declares two attached boolean flags, ShowDragOver and IsDragOver, with standard get and set
 * accessors. Neither flag has a change callback, so setting one only stores the value for
 * bindings, styles and triggers to read.
 */
using System.Windows;

namespace INPUT.Controls;

public static class DragDropEx
{
    /// <summary>
    /// Defaults to false on every element until it is set.
    /// </summary>
    public static readonly DependencyProperty ShowDragOverProperty = DependencyProperty.RegisterAttached(
        "ShowDragOver",
        typeof(bool),
        typeof(DragDropEx),
        new PropertyMetadata(false));

    /// <summary>
    /// Defaults to false. Nothing in this class changes it during a drag.
    /// </summary>
    public static readonly DependencyProperty IsDragOverProperty = DependencyProperty.RegisterAttached(
        "IsDragOver",
        typeof(bool),
        typeof(DragDropEx),
        new PropertyMetadata(false));

    public static bool GetShowDragOver(DependencyObject dependencyObject)
    {
        // The cast to bool is valid because the metadata gives a bool default.
        return (bool)dependencyObject.GetValue(ShowDragOverProperty);
    }

    public static void SetShowDragOver(DependencyObject dependencyObject, bool value)
    {
        dependencyObject.SetValue(ShowDragOverProperty, value);
    }

    public static bool GetIsDragOver(DependencyObject dependencyObject)
    {
        return (bool)dependencyObject.GetValue(IsDragOverProperty);
    }

    public static void SetIsDragOver(DependencyObject dependencyObject, bool value)
    {
        dependencyObject.SetValue(IsDragOverProperty, value);
    }
}

/*
 * Stores an optional Dock value on any DependencyObject, defaulting to null. No change callback is
 * registered, so setting it has no effect until other code reads it through GetDock.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.AttachedProperties;

internal class CanvasDock
{
    public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached(
        "CanvasDock",
        typeof(Dock?),
        typeof(CanvasDock),
        new PropertyMetadata(defaultValue: null));

    public static void SetDock(DependencyObject element, Dock? value) =>
        element.SetValue(DockProperty, value);

    public static Dock? GetDock(DependencyObject element) =>
        (Dock?)element.GetValue(DockProperty);
}

/*
 * Adds two attached properties for the Xceed Zoombox. ZoomToRect is a one-shot command that zooms
 * a Zoombox to a rectangle assigned from bindings or XAML. ViewFinderVisibility is a plain
 * Visibility value that defaults to Visible and has no change callback.
 */
using System.Windows;
using Xceed.Wpf.Toolkit.Zoombox;

namespace INPUT.Utilities;

internal static class ZoomboxEx
{
    public static readonly DependencyProperty ZoomToRectProperty =
        DependencyProperty.RegisterAttached(
            "ZoomToRect",
            typeof(Rect?),
            typeof(ZoomboxEx),
            new PropertyMetadata(null, OnZoomToRectChanged));

    private static void OnZoomToRectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // A value set on anything other than a Zoombox is stored but ignored.
        if (d is not Zoombox zoombox)
            return;

        // Null fails this pattern, so when the reset below re-enters this callback, it does
        // nothing.
        if (e.NewValue is not Rect rect)
            return;

        zoombox.ZoomTo(rect);
        // Clear after use so the next ZoomToRect assignment always invokes zoom behavior.
        SetZoomToRect(d, null);
    }

    public static void SetZoomToRect(DependencyObject element, Rect? value) => element.SetValue(ZoomToRectProperty, value);
    public static Rect? GetZoomToRect(DependencyObject element) => (Rect?)element.GetValue(ZoomToRectProperty);

    public static readonly DependencyProperty ViewFinderVisibilityProperty =
        DependencyProperty.RegisterAttached(
            "ViewFinderVisibility",
            typeof(Visibility),
            typeof(ZoomboxEx),
            new PropertyMetadata(Visibility.Visible));

    public static Visibility GetViewFinderVisibility(DependencyObject obj) => (Visibility)obj.GetValue(ViewFinderVisibilityProperty);
    public static void SetViewFinderVisibility(DependencyObject obj, Visibility value) => obj.SetValue(ViewFinderVisibilityProperty, value);
}

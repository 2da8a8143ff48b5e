/*
 * Attached properties that make a button open a window or a popup when clicked. OnWindowChanged
 * and OnFlyoutChanged hook the button's Click event when a value is set. The click handlers read
 * the current value back from the button, so a new value needs no new hookup. Window_Closing turns
 * closing into hiding, so the same window instance can be shown again on the next click.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace INPUT.Controls;

internal static class Buttons
{
    public static readonly DependencyProperty WindowProperty = DependencyProperty.RegisterAttached(
       "Window",
       typeof(Window),
       typeof(Buttons),
       new PropertyMetadata(default, OnWindowChanged));

    public static Window GetWindow(ButtonBase obj)
    {
        return (Window)obj.GetValue(WindowProperty);
    }

    public static void SetWindow(ButtonBase obj, Window value)
    {
        obj.SetValue(WindowProperty, value);
    }

    private static void OnWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ButtonBase obj)
        {
            return;
        }

        // Removing the handler before adding it keeps repeated changes to the property from piling
        // up click handlers on the same button.
        obj.Click -= OnButtonClick;
        obj.Click += OnButtonClick;

        void OnButtonClick(object sender, RoutedEventArgs args)
        {
            if (sender is not ButtonBase button)
            {
                return;
            }

            if (GetWindow(button) is not { } window)
            {
                return;
            }

            // Owner is set again on every click, so the window follows whichever window holds the
            // button at that moment.
            window.Owner = button.GetParent<Window>();
            window.Show();
            window.Activate();
        }

        // A window that is replaced loses the hide-on-close handler and closes normally again.
        if (e.OldValue is Window old)
        {
            old.Closing -= Window_Closing;
        }

        if (e.NewValue is not Window next)
        {
            return;
        }

        next.Closing += Window_Closing;
        // The binding passes the button's DataContext to the window, so later changes to the
        // button's context reach it too.
        next.SetBinding(FrameworkElement.DataContextProperty, new Binding(nameof(FrameworkElement.DataContext)) { Source = obj });
    }

    public static readonly DependencyProperty FlyoutProperty = DependencyProperty.RegisterAttached(
       "Flyout",
       typeof(Popup),
       typeof(Buttons),
       new PropertyMetadata(default, OnFlyoutChanged));

    public static Popup GetFlyout(ButtonBase obj)
    {
        return (Popup)obj.GetValue(FlyoutProperty);
    }

    public static void SetFlyout(ButtonBase obj, Popup value)
    {
        obj.SetValue(FlyoutProperty, value);
    }

    private static void OnFlyoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ButtonBase obj)
        {
            return;
        }

        if (e.OldValue is Popup old)
        {
            old.PlacementTarget = null;
        }

        // PlacementTarget places the popup relative to this button, and a replaced popup is
        // detached first.
        if (e.NewValue is Popup next)
        {
            next.PlacementTarget = obj;
        }

        obj.Click -= OnButtonClick;
        obj.Click += OnButtonClick;

        void OnButtonClick(object sender, RoutedEventArgs args)
        {
            if (sender is not ButtonBase button)
            {
                return;
            }

            if (GetFlyout(button) is not { } flyout)
            {
                return;
            }

            flyout.IsOpen = true;
        }

        // Closing the popup on unload stops it from staying open after its button leaves the tree.
        obj.Unloaded += OnButtonUnloaded;

        void OnButtonUnloaded(object sender, RoutedEventArgs args)
        {
            if (sender is not ButtonBase button)
            {
                return;
            }

            if (GetFlyout(button) is not { } flyout)
            {
                return;
            }

            flyout.IsOpen = false;
        }
    }

    /// <summary>
    /// The close is cancelled and the window hidden instead, because Show works again on a hidden
    /// window but not on a closed one.
    /// </summary>
    internal static void Window_Closing(object sender, CancelEventArgs e)
    {
        e.Cancel = true;
        ((Window)sender).Visibility = Visibility.Hidden;
    }
}

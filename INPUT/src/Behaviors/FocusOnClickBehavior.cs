using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Behaviors;

/// <summary>
///     Attach to UIElement
///     When the mouse left button of that element is pressed:
///     If that element has the "Focusable" property set to "true"
///     And that element is not already focused
///     Then set keyboard focus to that element
/// </summary>
public class FocusOnClickBehavior : Behavior<UIElement>
{
    private MouseButtonEventHandler? Handler { get; set; }

    protected override void OnAttached()
    {
        base.OnAttached();

        if (AssociatedObject is not { Focusable: true })
        {
            throw new InvalidOperationException(
                $"Cannot attach {nameof(FocusOnClickBehavior)} to {AssociatedObject}, which has 'Focusable' set to false."
            );
        }

        // Attaching again first removes the earlier handler, so there is never more than one.
        if (Handler is not null)
        {
            AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonDownEvent, Handler);
        }

        Handler = OnMouseLeftButtonDown;
        // handledEventsToo is true, so clicks the element itself has already handled still move
        // focus.
        AssociatedObject.AddHandler(UIElement.MouseLeftButtonDownEvent, Handler, true);
    }

    protected override void OnDetaching()
    {
        if (Handler is not null)
        {
            AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonDownEvent, Handler);
        }

        base.OnDetaching();
    }

    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Deferred so focus is set after the click finishes, instead of being undone by the
        // element's own handling of it.
        AssociatedObject.Dispatcher.BeginInvoke(() =>
        {
            // Skipped while the element or a child holds mouse capture, such as during a drag.
            if (!AssociatedObject.IsFocused && !AssociatedObject.IsMouseCaptureWithin)
            {
                // Focus is not taken back from a child that already holds keyboard focus.
                if (!AssociatedObject.IsKeyboardFocusWithin)
                {
                    AssociatedObject.Focus();
                }
            }
        });
    }
}

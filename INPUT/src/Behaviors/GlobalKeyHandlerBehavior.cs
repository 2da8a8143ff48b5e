/*
 * Sends key presses from a whole window to a view model that implements IHandleKeyPress. On attach
 * it uses the associated object if it is a Window, otherwise its containing window, and adds a
 * KeyDown handler there. The handler skips presses that are already handled, presses made while a
 * dialog is shown, presses from text boxes, and presses from sources with an ancestor that has
 * BlockKeyHandlerProgression set to true.
 */
using Microsoft.Xaml.Behaviors;

using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels;

namespace INPUT.Behaviors;

public class GlobalKeyHandlerBehavior : Behavior<DependencyObject>
{
    /// <summary>
    /// Removing the suffix gives the registered name "BlockKeyHandlerProgression", which matches
    /// the Get and Set accessors.
    /// </summary>
    public static readonly DependencyProperty BlockKeyHandlerProgressionProperty =
        DependencyProperty.RegisterAttached(
            nameof(BlockKeyHandlerProgressionProperty).Replace("Property", ""),
            typeof(bool),
            typeof(GlobalKeyHandlerBehavior),
            new(false)
        );

    /// <summary>
    /// Typed as object; any value that is not an IHandleKeyPress is ignored in KeyDownHandler.
    /// </summary>
    public static readonly DependencyProperty HandlerProperty =
        DependencyProperty.Register(
            nameof(Handler),
            typeof(object),
            typeof(GlobalKeyHandlerBehavior),
            new(null)
        );

    public static void SetBlockKeyHandlerProgression(DependencyObject element, bool value)
    {
        element.SetValue(BlockKeyHandlerProgressionProperty, value);
    }

    public static bool GetBlockKeyHandlerProgression(DependencyObject element)
    {
        return (bool)element.GetValue(BlockKeyHandlerProgressionProperty);
    }

    public object Handler
    {
        get => GetValue(HandlerProperty);
        set => SetValue(HandlerProperty, value);
    }

    protected override void OnAttached()
    {
        if (AssociatedObject is not Window window)
        {
            base.OnAttached();
            // When the element is not yet inside a window, this returns null and no handler is
            // added.
            window = Window.GetWindow(AssociatedObject);
        }

        if (window is null)
            return;

        // The true argument means already-handled presses still arrive; KeyDownHandler drops them
        // through e.Handled.
        window.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(KeyDownHandler), true);
    }

    private void KeyDownHandler(object sender, KeyEventArgs e)
    {
        if (e.Handled || DialogService.IsDialogDisplayed)
        {
            return;
        }

        // Typing in text boxes must not trigger the view model's key handling.
        if (e.OriginalSource is TextBoxBase)
        {
            return;
        }

        if (e.OriginalSource is DependencyObject sourceWithFocus)
        {
            // One ancestor with the attached flag set to true is enough to stop the key press
            // here.
            var blockKeyHandlerProgression = sourceWithFocus
                .GetAncestors()
                .Any(GetBlockKeyHandlerProgression);

            if (blockKeyHandlerProgression)
            {
                return;
            }
        }

        if (Handler is not IHandleKeyPress viewModel)
        {
            return;
        }

        viewModel.OnKeyPress(e);
    }
}

/*
 * Moves keyboard focus onto a FrameworkElement when the behavior is attached and each time the
 * element's visibility changes, and can place a TextBox caret first. Setting the IsEnabled
 * attached property runs OnIsEnabledChanged, which edits the element's behavior collection. The
 * focus call is queued on the dispatcher rather than made inside the event.
 */
using Microsoft.Xaml.Behaviors;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using INPUT.Lib.Extensions;

namespace INPUT.Behaviors;

/// <summary>
/// A behavior that focuses the associated control whenever it becomes visible in the visual tree.
/// </summary>
internal class FocusOnVisibleBehavior : Behavior<FrameworkElement>
{
    /// <summary>
    /// Changes to this attached property run OnIsEnabledChanged, which adds or removes the behavior
    /// on the element.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(FocusOnVisibleBehavior),
            new(false, OnIsEnabledChanged));

    /// <summary>
    /// Only read for TextBox elements; when null, the caret is left where it is.
    /// </summary>
    public static readonly DependencyProperty TargetIndexProperty =
        DependencyProperty.Register(
            nameof(TargetIndex),
            typeof(int?),
            typeof(FocusOnVisibleBehavior),
            new PropertyMetadata(null));

    public int? TargetIndex
    {
        get => (int?)GetValue(TargetIndexProperty);
        set => SetValue(TargetIndexProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var behaviorsCollection = Interaction.GetBehaviors(d);

        if (e.NewValue is true && !behaviorsCollection.Any(b => b is FocusOnVisibleBehavior))
        {
            // The instance added here has TargetIndex unset, so it never moves a TextBox caret.
            behaviorsCollection.Add(new FocusOnVisibleBehavior());
        }
        else
        {
            behaviorsCollection.RemoveWhere(b => b is FocusOnVisibleBehavior);
        }
    }

    public static void SetIsEnabled(DependencyObject element, bool value)
    {
        element.SetValue(IsEnabledProperty, value);
    }

    public static bool GetIsEnabled(DependencyObject element)
    {
        return (bool)element.GetValue(IsEnabledProperty);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        // Unsubscribed in OnDetaching, so a detached behavior stops reacting to visibility
        // changes.
        AssociatedObject.IsVisibleChanged += AssociatedObjectOnIsVisibleChanged;

        // Focusing on attach covers elements that are already visible, because IsVisibleChanged
        // fires only on later changes.
        Focus();
    }

    protected override void OnDetaching()
    {
        AssociatedObject.IsVisibleChanged -= AssociatedObjectOnIsVisibleChanged;

        base.OnDetaching();
    }

    private void AssociatedObjectOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        Focus();
    }

    private void Focus()
    {
        // IsVisibleChanged also fires when the element becomes hidden, and this check skips
        // focusing in that case.
        if (!AssociatedObject.Focusable || !AssociatedObject.IsVisible)
        {
            return;
        }

        // The queued work runs later at Normal priority, after the visibility checks above have
        // already passed.
        Dispatcher.BeginInvoke(() =>
        {
            // For TextBoxes, we want to handle focus in a bit more fine-grain way versus just .Focus() which doesn't
            // let us control the caret index
            if (AssociatedObject is TextBox textBox)
            {
                if (TargetIndex is not null)
                {
                    // The caret is set before Focus, so it is already in place when the TextBox
                    // takes focus.
                    textBox.CaretIndex = TargetIndex.Value;
                }
            }

            AssociatedObject.Focus();
        }, DispatcherPriority.Normal);
    }
}

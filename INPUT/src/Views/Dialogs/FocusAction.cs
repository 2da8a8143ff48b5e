using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Represents an action used to focus a <see cref="IInputElement"/>.
/// </summary>
public class FocusAction : TargetedTriggerAction<IInputElement>
{
    /// <inheritdoc />
    protected override void Invoke(object? parameter)
    {
        // With no target resolved, the action does nothing instead of moving focus.
        if (Target is not { } target)
        {
            return;
        }

        Keyboard.Focus(target);
    }
}

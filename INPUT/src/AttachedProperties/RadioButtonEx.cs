/*
 * Lets a ToggleButton, such as a RadioButton, run an ICommand each time it becomes checked, with a
 * null parameter. Setting the attached property hooks the Checked event, and the handler reads the
 * current command when the event fires.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace INPUT.AttachedProperties;

internal class RadioButtonEx
{
    public static readonly DependencyProperty CheckedCommandProperty =
        DependencyProperty.RegisterAttached("CheckedCommand", typeof(ICommand), typeof(RadioButtonEx),
            new PropertyMetadata(null, PropertyChangedCallback));

    private static void PropertyChangedCallback(DependencyObject @do, DependencyPropertyChangedEventArgs e)
    {
        if (@do is ToggleButton button)
        {
            // Removing first keeps one handler per button however often the command changes, so a
            // check runs it once.
            button.Checked -= ToggleButtonOnChecked;
            button.Checked += ToggleButtonOnChecked;
        }
    }

    private static void ToggleButtonOnChecked(object sender, RoutedEventArgs e)
    {
        // A null command does nothing; the handler stays attached after clearing.
        GetCheckedCommand((ToggleButton)sender)
            ?.Execute(null);
    }

    public static void SetCheckedCommand(DependencyObject element, ICommand value)
    {
        element.SetValue(CheckedCommandProperty, value);
    }

    public static ICommand GetCheckedCommand(DependencyObject element)
    {
        return (ICommand)element.GetValue(CheckedCommandProperty);
    }
}

/*
 * Focuses the text box of whichever step-interval radio option is checked. Inside a Popup,
 * focusing happens every time the popup opens; otherwise it happens once, when the dialog loads.
 */
using INPUT.Utilities;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace INPUT.Views.Dialogs;

/// <summary>
/// StepIntervalDialog.xaml interaction logic
/// </summary>
public partial class StepIntervalDialog
{
    public StepIntervalDialog()
    {
        InitializeComponent();
        Loaded += StepIntervalDialog_Loaded;
    }

    private void StepIntervalDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing keeps a later Loaded event from attaching a second Opened handler.
        Loaded -= StepIntervalDialog_Loaded;
        var popup = VisualTreeHelpers.FindAncestor<Popup>(this);
        if (popup != null)
        {
            popup.Opened += (_, _) => TrySetFocus();
        }
        else
        {
            TrySetFocus();
        }
    }

    private void TrySetFocus()
    {
        //OPIN-7418.  Set focus on dialog opening for the currently selected step interval option.
        var selectedOption = GetOptions().FirstOrDefault(x => x.radio.IsChecked.GetValueOrDefault()).textBox ?? FramesTextBox;
        // With no radio checked, FirstOrDefault yields a default tuple whose textBox is null, so
        // focus falls back to FramesTextBox.
        selectedOption.Focus();
    }

    private IEnumerable<(RadioButton radio, TextBox textBox)> GetOptions()
    {
        yield return (FramesRadioButton, FramesTextBox);
        yield return (BytesRadioButton, BytesTextBox);
        yield return (TimeRadioButton, TimeTextBox);
        yield return (KeyFramesRadioButton, KeyFramesTextBox);
    }
}

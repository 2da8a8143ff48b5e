/*
 * Puts keyboard focus in the text box of the checked radio option once the dialog is loaded. If
 * the dialog sits inside a Popup, focusing waits for the popup to open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using INPUT.Utilities;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for <see cref="GoToDialog"/>.
/// </summary>
public partial class GoToDialog : UserControl
{
    /// <summary>
    /// Constructs a new instance of the <see cref="GoToDialog"/>.
    /// </summary>
    public GoToDialog()
    {
        InitializeComponent();

        Loaded += GoToDialog_Loaded;
    }

    private void GoToDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes first, so Loaded firing again cannot attach another handler.
        Loaded -= GoToDialog_Loaded;

        // Set focus when the popup opens
        if (this.FindAncestor<Popup>(suppressDiagnostics: true) is { } popup)
        {
            // This handler stays attached, so focus is set on every opening of the popup.
            popup.Opened += (_, _) => TrySetFocus();
            return;
        }

        TrySetFocus();
    }

    /// <summary>
    /// When no radio is checked, FirstOrDefault yields a default tuple with a null textBox, so the
    /// frame number box gets focus.
    /// </summary>
    private void TrySetFocus()
        => (
            RadioTextBoxes().FirstOrDefault(x => x.radio.IsChecked == true).textBox
            ?? FrameNumberTextBox
            ).Focus();

    private IEnumerable<(RadioButton radio, TextBox textBox)> RadioTextBoxes()
    {
        yield return (FrameNumberRadioButton, FrameNumberTextBox);
        yield return (DateTimeRadioButton, DateTimeTextBox);
        yield return (TimeSpanRadioButton, TimeSpanTextBox);
        yield return (BytesRadioButton, BytesTextBox);
    }
}

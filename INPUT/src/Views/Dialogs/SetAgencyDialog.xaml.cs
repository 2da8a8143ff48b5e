/*
 * Code-behind for a dialog that rejects typed text containing anything other than ASCII letters
 * before the text reaches the input control.
 */
using System.Linq;
using System.Windows.Input;

namespace INPUT.Views.Dialogs;

/// <summary>
/// SetAgencyDialog interaction logic
/// </summary>
public partial class SetAgencyDialog
{
    public SetAgencyDialog()
    {
        InitializeComponent();
    }

    private void ActivationCodePreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // One bad character cancels the whole composition, so "a1" is dropped entirely, not only
        // "1".
        var anyNonLetters = e.Text.Any(x => !char.IsAsciiLetter(x));
        if (anyNonLetters)
            e.Handled = true;
    }
}

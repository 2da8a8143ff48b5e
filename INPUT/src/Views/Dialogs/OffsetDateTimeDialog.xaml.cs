/*
 * Closes the popup that hosts this dialog, either from a button handler or when Enter is pressed,
 * and on Enter also runs the OK button's command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using INPUT.Utilities;

namespace INPUT.Views.Dialogs;

public partial class OffsetDateTimeDialog : UserControl
{
    public OffsetDateTimeDialog()
    {
        InitializeComponent();
    }

    private void ClosePopup(object sender, RoutedEventArgs e)
    {
        ClosePopup();
    }

    private void ClosePopup()
    {
        var popup = this.FindAncestor<System.Windows.Controls.Primitives.Popup>();
        if (popup != null)
        {
            popup.IsOpen = false;
        }
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        base.OnPreviewKeyDown(e);

        if (e.Key != System.Windows.Input.Key.Enter)
            return;

        // Enter first closes the popup, then runs OkayButton's command with no parameter; marking
        // the event handled stops the key from reaching other handlers.
        ClosePopup();

        OkayButton.Command?.Execute(null);

        e.Handled = true;
    }
}

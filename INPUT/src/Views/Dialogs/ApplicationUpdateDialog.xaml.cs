using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for ApplicationUpdateDialog.xaml
/// </summary>
public partial class ApplicationUpdateDialog : UserControl
{
    /// <summary>
    /// Loads the XAML content; this dialog does not derive from BaseDialog, so close requests are
    /// not forwarded.
    /// </summary>
    public ApplicationUpdateDialog()
    {
        InitializeComponent();
    }
}

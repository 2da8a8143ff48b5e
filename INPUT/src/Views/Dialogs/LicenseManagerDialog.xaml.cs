using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for LicenseManagerDialog.xaml.
/// </summary>
public partial class LicenseManagerDialog : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseManagerDialog"/> class.
    /// </summary>
    public LicenseManagerDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Copies the hardware ID to the clipboard when the user clicks on the hardware panel.
    /// </summary>
    /// <param name="sender">Mouse sender.</param>
    /// <param name="e">Mouse button event.</param>
    private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Clipboard access can throw when another process holds the clipboard, so failures are
        // swallowed and the click does nothing.
        try
        {
            // The cast assumes DataContext is a LicenseManagerViewModel; any other or null context
            // throws here and is caught below.
            Clipboard.SetText(((LicenseManagerViewModel)this.DataContext).HardwareId);
        }
        catch
        {
            // Something went wrong with the clipboard.
        }
    }
}

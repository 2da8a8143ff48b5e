/*
 * Code-behind that only loads the user control's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class ProvisionDongleDialog : UserControl
{
    public ProvisionDongleDialog()
    {
        InitializeComponent();
    }
}

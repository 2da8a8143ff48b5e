/*
 * Dialog user control; its constructor does nothing beyond loading the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

using INPUT.ViewModels.Dialogs.Preprocessing;

namespace INPUT.Views.Dialogs.Preprocessing;

public partial class PreprocessFailedDialog : UserControl
{
    public PreprocessFailedDialog()
    {
        this.InitializeComponent();
    }
}

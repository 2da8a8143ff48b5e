/*
 * Dialog user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Dialogs.Nodes;

public partial class AddSubtitleSettingsDialog : UserControl
{
    public AddSubtitleSettingsDialog()
    {
        this.InitializeComponent();
    }
}

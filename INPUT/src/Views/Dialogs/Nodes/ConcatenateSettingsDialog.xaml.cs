/*
 * Code-behind for the concatenate settings dialog; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs.Nodes;

public partial class ConcatenateSettingsDialog: UserControl
{
    public ConcatenateSettingsDialog()
    {
        InitializeComponent();
    }
}

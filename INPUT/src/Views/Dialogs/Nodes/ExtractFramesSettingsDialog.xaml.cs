/*
 * Code-behind for the extract frames settings dialog; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs.Nodes;

public partial class ExtractFramesSettingsDialog : UserControl
{
    public ExtractFramesSettingsDialog()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind for the audio visualization settings dialog; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs.Nodes;

public partial class AudioVisualizationSettingsDialog : UserControl
{
    public AudioVisualizationSettingsDialog()
    {
        InitializeComponent();
    }
}

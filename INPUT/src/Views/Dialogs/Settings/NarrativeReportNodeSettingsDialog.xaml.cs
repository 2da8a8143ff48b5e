/*
 * Dialog user control; its constructor does nothing beyond loading the XAML-defined content.
 */
using System.Windows.Controls;

using INPUT.ViewModels.Dialogs.Settings;

namespace INPUT.Views.Dialogs.Settings;

public partial class NarrativeReportNodeSettingsDialog : UserControl
{
    public NarrativeReportNodeSettingsDialog()
    {
        this.InitializeComponent();
    }
}

/*
 * Code-behind that only loads the user control's XAML markup.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class ProjectSettingsManagerDialog : UserControl
{
    public ProjectSettingsManagerDialog()
    {
        InitializeComponent();
    }
}

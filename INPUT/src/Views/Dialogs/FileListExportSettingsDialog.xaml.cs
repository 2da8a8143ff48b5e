using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for <see cref="FileListExportSettingsDialog"/>.
/// </summary>
public partial class FileListExportSettingsDialog : UserControl
{
    /// <summary>
    /// Constructs a new instance of the <see cref="FileListExportSettingsDialog"/>.
    /// </summary>
    public FileListExportSettingsDialog()
    {
        // Builds the named file name box and check boxes declared in the XAML.
        InitializeComponent();
    }
}

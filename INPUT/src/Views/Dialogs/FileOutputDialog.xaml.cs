using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for <see cref="FileOutputDialog"/>.
/// </summary>
public partial class FileOutputDialog : UserControl
{
    /// <summary>
    /// Constructs a new instance of the <see cref="FileOutputDialog"/>.
    /// </summary>
    public FileOutputDialog()
    {
        // Builds the named file name box and signature page check box from the XAML.
        InitializeComponent();
    }
}

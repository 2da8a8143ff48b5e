using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for <see cref="EditCameraDialog"/>.
/// </summary>
public partial class EditCameraDialog : UserControl
{
    /// <summary>
    /// Constructs a new instance of the <see cref="EditCameraDialog"/>.
    /// </summary>
    public EditCameraDialog()
    {
        // Generated method that builds the elements declared in the XAML; it must run before any
        // named element is used.
        InitializeComponent();
    }
}

using System.Windows.Controls;

namespace INPUT.Views.Mapping;

/// <summary>
/// Interaction logic for EditNodeDateDialogView.xaml
/// </summary>
public partial class EditNodeDateDialogView : UserControl
{
    #region Constructors

    public EditNodeDateDialogView()
    {
        // Loads the XAML layout and named elements; must run before any control is accessed.
        InitializeComponent();
    }

    #endregion
}

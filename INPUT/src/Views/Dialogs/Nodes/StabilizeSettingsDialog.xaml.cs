/*
 * Code-behind for a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs.Nodes
{
    /// <summary>
    /// Interaction logic for StabilizeSettingsDialog.xaml
    /// </summary>
    public partial class StabilizeSettingsDialog : UserControl
    {
        public StabilizeSettingsDialog()
        {
            InitializeComponent ();
        }
    }
}

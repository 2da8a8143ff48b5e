/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs.Nodes
{
    public partial class MacroblockOutputDialog : UserControl
    {
        public MacroblockOutputDialog()
        {
            InitializeComponent();
        }
    }
}

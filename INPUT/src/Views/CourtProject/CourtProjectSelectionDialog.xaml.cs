/*
 * Dialog user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace INPUT.Views.CourtProject;

public partial class CourtProjectSelectionDialog : UserControl
{
    public CourtProjectSelectionDialog()
    {
        InitializeComponent();
    }
}

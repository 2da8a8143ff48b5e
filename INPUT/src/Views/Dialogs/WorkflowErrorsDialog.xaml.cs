/*
 * Dialog user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class WorkflowErrorsDialog : UserControl
{
    public WorkflowErrorsDialog()
    {
        this.InitializeComponent();
    }
}

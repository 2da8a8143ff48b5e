/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

public partial class ProjectAutoSaveRestoreDialog : UserControl
{
    public ProjectAutoSaveRestoreDialog()
    {
        InitializeComponent();
    }
}

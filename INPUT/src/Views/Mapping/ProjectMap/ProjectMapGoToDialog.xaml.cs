/*
 * Dialog user control whose constructor only builds the component tree declared in its XAML.
 */
using System.Windows.Controls;

namespace INPUT.Views.Mapping.ProjectMap;

/// <summary>Interaction logic for ProjectMapGoToDialog.xaml</summary>
public partial class ProjectMapGoToDialog : UserControl
{
    public ProjectMapGoToDialog() => InitializeComponent();
}

using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// The view of <see cref="ViewModels.Dialogs.CreateSubclipViewModel"/>: the subclip's name, description, group and metadata.
/// </summary>
public partial class CreateSubclipDialog : UserControl
{
    public CreateSubclipDialog() => InitializeComponent();
}

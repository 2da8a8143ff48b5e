using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// The view of <see cref="ViewModels.Dialogs.CreateProjectMapClipDialogViewModel"/>: the clip's metadata, its insisted categories first.
/// </summary>
public partial class CreateProjectMapClipDialog : UserControl
{
    public CreateProjectMapClipDialog() => InitializeComponent();
}

using System.Windows.Controls;
namespace INPUT.Views.FileList;

/// <summary>
/// Interaction logic for DeleteDialog.xaml
/// </summary>
public partial class DeleteDialog : UserControl
{
  #region Construction

  /// <summary>
  /// The view has no logic of its own; its behaviour comes from the markup and bindings.
  /// </summary>
  public DeleteDialog() => InitializeComponent();

  #endregion
}

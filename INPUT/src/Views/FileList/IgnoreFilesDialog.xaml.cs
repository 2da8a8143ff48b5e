using INPUT.ViewModels;
using System.Windows.Controls;

namespace INPUT.Views.FileList;

/// <summary>
/// Interaction logic for IgnoreFilesDialog.xaml
/// </summary>
public partial class IgnoreFilesDialog : UserControl
{
  #region Construction

  /// <summary>
  /// Only the markup is loaded here; ignored files are handled through bindings.
  /// </summary>
  public IgnoreFilesDialog() => InitializeComponent();

  #endregion
}

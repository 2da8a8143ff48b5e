using INPUT.ViewModels;
using System.Windows.Controls;

namespace INPUT.Views.FileList;

/// <summary>
/// Interaction logic for FileListUploadDialog.xaml
/// </summary>
public partial class FileListUploadDialog : UserControl
{
  #region Construction

  /// <summary>
  /// Only the markup is loaded here; uploads are handled through bindings.
  /// </summary>
  public FileListUploadDialog() => InitializeComponent();

  #endregion
}

using INPUT.ViewModels;
using System.Windows.Controls;

namespace INPUT.Views.FileList;

/// <summary>
/// Interaction logic for ExtractZipDialog.xaml
/// </summary>
public partial class ExtractZipDialog : UserControl
{
  #region Construction

  /// <summary>
  /// Only the markup is loaded here; extraction is handled through bindings.
  /// </summary>
  public ExtractZipDialog() => InitializeComponent();

  #endregion
}

using System.Windows.Controls;

namespace INPUT.Controls
{
  /// <summary>
  /// Interaction logic for MetadataFilterControl.xaml
  /// </summary>
  public partial class MetadataFilterControl : UserControl
  {
    /// <summary>
    /// All content and behaviour come from the XAML.
    /// </summary>
    public MetadataFilterControl()
    {
      InitializeComponent();
    }
  }
}

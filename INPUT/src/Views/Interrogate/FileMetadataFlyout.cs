using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.Interrogate;

/// <summary>
/// Interaction logic for FileMetadataFlyout.xaml
/// </summary>
public partial class FileMetadataFlyout : UserControl
{
    /// <summary>
    /// All the content lives in the XAML; this only loads it.
    /// </summary>
    public FileMetadataFlyout() => InitializeComponent();
}

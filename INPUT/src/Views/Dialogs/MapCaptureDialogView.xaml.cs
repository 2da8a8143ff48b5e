using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for MapCaptureDialogView.xaml.
/// </summary>
public partial class MapCaptureDialogView : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MapCaptureDialogView"/> class.
    /// </summary>
    public MapCaptureDialogView()
    {
        // InitializeComponent creates MetadataEditor and ValidationErrors, so neither can be used
        // before this call.
        this.InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for MarkFrameDialog.xaml.
/// </summary>
public partial class MarkFrameDialog : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MarkFrameDialog"/> class.
    /// </summary>
    public MarkFrameDialog()
    {
        // InitializeComponent creates MetadataEditor and ValidationErrors, so neither can be used
        // before this call.
        this.InitializeComponent();
    }
}

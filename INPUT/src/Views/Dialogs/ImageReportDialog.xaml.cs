using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Nodes;

namespace INPUT.Views.Dialogs;

public partial class ImageReportDialog : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageReportDialog"/> class.
    /// </summary>
    public ImageReportDialog()
    {
        // InitializeComponent loads the XAML, so the two report field checkboxes exist only after
        // this call.
        this.InitializeComponent();
    }
}

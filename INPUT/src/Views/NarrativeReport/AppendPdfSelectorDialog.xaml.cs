using System.Windows.Controls;

namespace INPUT.Views.NarrativeReport;

/// <summary>
/// Interaction logic for AppendPdfSelectorDialog.xaml
/// </summary>
public partial class AppendPdfSelectorDialog : UserControl
{
    /// <summary>
    /// Hosts the PDF list and OK button declared in markup.
    /// </summary>
    public AppendPdfSelectorDialog()
    {
        InitializeComponent();
    }
}

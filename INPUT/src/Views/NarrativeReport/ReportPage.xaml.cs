using System.Windows.Controls;

namespace INPUT.Views.NarrativeReport;

/// <summary>
/// Interaction logic for ReportPage.xaml
/// </summary>
public partial class DocumentSetPage : Page
{
    /// <summary>
    /// Hosts an UncachedTabControl of report documents.
    /// </summary>
    public DocumentSetPage()
    {
        InitializeComponent();
    }
}

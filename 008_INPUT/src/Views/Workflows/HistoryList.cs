using System.Windows.Controls;

namespace INPUT.Views.Workflows;

public partial class HistoryList : UserControl
{
    /// <summary>
    /// Only loads the content defined in XAML.
    /// </summary>
    public HistoryList()
    {
        InitializeComponent();
    }
}

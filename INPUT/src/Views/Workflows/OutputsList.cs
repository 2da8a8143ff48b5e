using System.Windows.Controls;

namespace INPUT.Views.Workflows;

public partial class OutputsList : UserControl
{
    /// <summary>
    /// Only loads the content defined in XAML.
    /// </summary>
    public OutputsList()
    {
        InitializeComponent();
    }
}

/*
 * User control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace INPUT.Views.Workflows;

public partial class FiltersList : UserControl
{
    public FiltersList()
    {
        InitializeComponent();
    }
}

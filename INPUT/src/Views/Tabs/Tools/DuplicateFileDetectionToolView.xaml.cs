/*
 * Code-behind for the duplicate file detection page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace INPUT.Views.Tabs.Tools;

public partial class DuplicateFileDetectionToolView : Page
{
    public DuplicateFileDetectionToolView()
    {
        InitializeComponent();
    }
}

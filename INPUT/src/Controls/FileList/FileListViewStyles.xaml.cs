/*
 * Code-behind for a resource dictionary. Clicking a settings button or pressing on a diagram
 * source selects the tree-list row that contains it, replacing any other selection. Double-clicks
 * on a diagram source are marked handled so they bubble no further.
 */
#nullable disable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace INPUT.Controls.FileList;

public partial class FileListViewStyles : ResourceDictionary
{
    public FileListViewStyles() => InitializeComponent();

    private void SettingsButton_Click(object sender, RoutedEventArgs e) => TrySelectFrom(e.Source);

    private void DiagramSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) => TrySelectFrom(e.Source);
    private void DiagramSource_MouseDoubleClick(object sender, MouseButtonEventArgs e) => e.Handled = true;

    private void TrySelectFrom(object source)
    {
        if (source is not DependencyObject d)
            return;

        var e = PanelHelper.GetParent<MaterialDesignThemes.Wpf.TreeListViewItem>(d);
        // A row that is already selected returns early, so an existing multi-selection that
        // includes it stays intact.
        if (e == null || e.IsSelected)
            return;

        var p = PanelHelper.GetParent<MaterialDesignThemes.Wpf.TreeListView>(e);
        if (p == null)
            return;

        // Clearing first makes the row the only selected item.
        p.SelectedItems.Clear();
        p.SelectedItem = e.DataContext;
    }
}

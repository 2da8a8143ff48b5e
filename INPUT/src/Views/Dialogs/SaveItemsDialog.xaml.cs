/*
 * Code-behind whose filter keeps only modified SaveItem entries in the markup's SaveItemsSource
 * view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

public partial class SaveItemsDialog : UserControl
{
    public SaveItemsDialog()
    {
        InitializeComponent();
        ((CollectionViewSource)Resources["SaveItemsSource"]).LiveFilteringProperties.Add("IsModified");
    }

    private void SaveItemsSource_Filter(object sender, FilterEventArgs e)
    {
        // Anything that is not a SaveItem is rejected.
        e.Accepted = e.Item is SaveItem { IsModified: true };
    }
}

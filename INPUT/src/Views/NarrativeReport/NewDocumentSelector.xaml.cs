using System.Windows;
using System.Windows.Controls;

namespace INPUT.Views.NarrativeReport;

/// <summary>
/// Interaction logic for NewDocumentSelector.xaml
/// </summary>
public partial class NewDocumentSelector : UserControl
{
    public NewDocumentSelector()
    {
        InitializeComponent();

        // Refresh the list of templates each time this control becomes visible.
        IsVisibleChanged += NewDocumentSelector_IsVisibleChanged;
    }

    /// <summary>
    /// Only the change to visible triggers a refresh; hiding does nothing.
    /// </summary>
    private void NewDocumentSelector_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is not bool newValue)
        {
            return;
        }

        if (!newValue)
        {
            return;
        }

        // UpdateTarget re-reads the bound template source, so templates added while hidden appear;
        // without a binding nothing happens.
        var items = TemplatesList.GetBindingExpression(ItemsControl.ItemsSourceProperty);
        if (items is not null)
        {
            items.UpdateTarget();
        }
    }
}

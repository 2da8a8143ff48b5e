using System.Windows.Controls;
using INPUT.ViewModels.Workflows;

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

    /// <summary>
    /// The selected history events go to the view model, which loads a single picked run into the designer.
    /// </summary>
    private void EventsList_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
        (EventsList.DataContext as WorkflowHistoryViewModel)?.SelectEventsCommand.Execute(EventsList.SelectedItems);
}

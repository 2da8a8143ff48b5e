/*
 * Keeps the playlist tab's view model in step with the list view: on each selection change, the
 * model's Selected list is replaced with the playlist tree items currently selected.
 */
using System.Linq;
using System.Windows.Controls;
using INPUT.ViewModels.Playlists;

namespace INPUT.Views.Playlists
{
    public partial class PlaylistTabView : UserControl
    {
        public PlaylistTabView()
        {
            InitializeComponent();
        }

        private void OnPlaylistsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext is not PlaylistTabViewModel vm) return;

            if (sender is not ListView listView) return;

            vm.Selected.Clear();
            vm.Selected.AddRange(listView.SelectedItems.OfType<PlaylistTreeItemViewModel>());
        }
    }
}

/*
 * Code-behind for the add-to-playlist dialog view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;
using INPUT.ViewModels.Playlists;
using System.Windows;

namespace INPUT.Views.Playlists
{
    public partial class AddToPlaylistDialogView : UserControl
    {
        public AddToPlaylistDialogView()
        {
            InitializeComponent();
        }
    }
}

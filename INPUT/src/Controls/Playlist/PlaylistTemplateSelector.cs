/*
 * Chooses a template by view-model type. PlaylistViewModel gets PlaylistViewTemplate,
 * PlaylistItemViewModel gets PlaylistItemViewTemplate, and anything else, including null, gets
 * null.
 */
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Playlists;

namespace INPUT.Controls.Playlist;

public class PlaylistTemplateSelector : DataTemplateSelector
{
    public DataTemplate PlaylistViewTemplate { get; init; }

    public DataTemplate PlaylistItemViewTemplate { get; init; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is PlaylistViewModel)
            return PlaylistViewTemplate;
        else if (item is PlaylistItemViewModel)
            return PlaylistItemViewTemplate;
        else
            return null;
    }
}

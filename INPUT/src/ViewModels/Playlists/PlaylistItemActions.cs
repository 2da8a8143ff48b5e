/*
 * Three immutable records, each wrapping one playlist view model, named for playlist actions.
 */
namespace INPUT.ViewModels.Playlists;

public record RemovePlaylistItem(PlaylistItemViewModel PlaylistItem);

public record ExpandedPlaylistItem(PlaylistTreeItemViewModel Source);

public record InterrogatePlaylistItem(PlaylistItemViewModel PlaylistItem);

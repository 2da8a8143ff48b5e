/*
 * A named playlist tree item, and a factory that makes playlist items from input nodes.
 */
namespace INPUT.ViewModels.Playlists;

public interface IPlaylistTreeItem
{
    public string Name { get; }
}

public delegate PlaylistItemViewModel PlaylistItemFactory(INPUT.ViewModels.Nodes.BaseInputNode node);

/*
 * Declares the playlist contract: the playlist collection, the active, next and previous items,
 * and conversion to and from save records that name nodes by Guid.
 */
using INPUT.Collections;
using INPUT.ViewModels.Nodes;


namespace INPUT.ViewModels.Playlists;

public interface IPlaylists
{
	public ConcurrentCollection<PlaylistViewModel> Playlists { get; }
	public PlaylistItemViewModel? ActiveItem { get; }
	public PlaylistViewModel? ActivePlaylist { get; }
	public PlaylistItemViewModel? NextItem { get; }
	public PlaylistItemViewModel? PreviousItem { get; }

	IReadOnlyList<Playlist> GetSaveData();

	/// <summary>
	/// The lookup turns each saved NodeId back into loaded nodes, since save records hold only the
	/// id.
	/// </summary>
	void LoadFromSaveData(IReadOnlyList<Playlist> saveData, ILookup<Guid, BaseInputNode> nodes);

	public record struct Playlist(string Name, IReadOnlyList<PlaylistItem> Items, bool IsExpanded);
	public record struct PlaylistItem(Guid NodeId, string? Notes);
}

/*
 * Immutable record that wraps a sequence of BaseInputNode values as Nodes.
 */
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Playlists;

public record ConfirmAddItemsToPlaylist(IEnumerable<BaseInputNode> Nodes);

/*
 * Keeps a named list of playlist items built from input nodes, in step with messages. AddItem
 * builds items through the injected factory, one per video stream for multi-video file nodes.
 * Remove messages drop matching items. Every collection change re-checks whether Interrogate may
 * run.
 */
using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Messages;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Playlists;

public partial class PlaylistViewModel : PlaylistTreeItemViewModel, IPlaylistTreeItem, IRecipient<RemovePlaylistItem>, IRecipient<InputRemovedMessage>
{
    private readonly PlaylistItemFactory _ItemFactory;

    [ObservableProperty]
    private string _Name = "";

    public PlaylistViewModel(PlaylistItemFactory itemFactory, IMessenger messenger, IDispatcher dispatcher) : base(messenger)
    {
        // Any add or remove re-raises CanExecuteChanged through the dispatcher, so the command's
        // enabled state follows CanInterrogate.
        Items.CollectionChanged += (_, _) => InterrogateCommand.DispatchCanExecuteChangedAsync(dispatcher);
        Messenger.RegisterAll(this);
        _ItemFactory = itemFactory;
    }

    public ConcurrentCollection<PlaylistItemViewModel> Items { get; } = new();

    partial void OnNameChanged(string value)
    {
        Messenger.Send<ProjectItemChangedMessage>();
    }

    public void AddItem(BaseInputNode node)
    {
        switch (node)
        {
            // Example: a file node with two video streams yields two items and its non-video
            // streams are skipped; with zero or one video stream the file node itself becomes one
            // item.
            case FileInputNode group when group.Streams.Where(x => x.Stream.IsVideo).Count() > 1:
                var videoStreams = group.Streams.Where(x => x.Stream.IsVideo);

                foreach (var stream in videoStreams)
                    createItem(stream);
                break;
            default:
                createItem(node);
                break;
        }

        void createItem(BaseInputNode n)
        {
            // Nodes already present by Id are ignored, so adding one twice leaves a single item.
            if (Items.Any(x => x.Node.Id == n.Id)) return;
            var item = _ItemFactory(n);
            Items.Add(item);
        }
    }

    [RelayCommand(CanExecute = nameof(CanInterrogate))]
    public void Interrogate()
    {
        IsExpanded = true;
        // Only the first item is interrogated; with no items nothing runs.
        Items.FirstOrDefault()?.Interrogate();
    }

    private bool CanInterrogate()
    {
        return Items.Count > 0;
    }

    void IRecipient<RemovePlaylistItem>.Receive(RemovePlaylistItem message)
    {
        Items.Remove(message.PlaylistItem);
    }

    void IRecipient<InputRemovedMessage>.Receive(InputRemovedMessage message)
    {
        var subNodes = message.Node.GetSubNodes();
        // Copied to an array before removing, so Items is not changed while the Where query is
        // still being enumerated.
        var toRemove = Items.Where(x => subNodes.Any(n => n.Id == x.Node.Id)).ToArray();
        for (var i = 0; i < toRemove.Length; i++)
        {
            var remove = toRemove[i];
            Items.Remove(remove);
        }
    }
}

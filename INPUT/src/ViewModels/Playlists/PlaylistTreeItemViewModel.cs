/*
 * Base for playlist tree view models with an observable expanded flag; each change of that flag is
 * announced through the shared messenger.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;

namespace INPUT.ViewModels.Playlists;

public abstract partial class PlaylistTreeItemViewModel : ObservableRecipient
{
    [ObservableProperty]
    private bool _IsExpanded;

    protected PlaylistTreeItemViewModel(IMessenger messenger) : base(messenger) { }

    partial void OnIsExpandedChanged(bool value)
    {
        // Sends the item itself first, then a general project-changed notice.
        Messenger.Send(new ExpandedPlaylistItem(this));
        Messenger.Send<ProjectItemChangedMessage>();
    }
}

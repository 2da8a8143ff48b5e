/*
 * Keeps the user's playlists of input nodes and tracks which item is active, so next and previous
 * navigation and item focus follow that item. Messenger messages drive most of it: an add request
 * shows a dialog and puts the nodes into a new or chosen playlist, an interrogate message sets the
 * active item and finds its playlist, and an expansion message collapses the other playlists.
 * Commands create, rename and remove playlists and items, gated by the current selection.
 * Playlists are turned into save data keyed by node id, and rebuilt from it through a node lookup.
 */
using System.Collections.Concurrent;
using System.Linq;

using CommunityToolkit.Mvvm;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.Collections;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;

using MahApps.Metro.Controls.Dialogs;

namespace INPUT.ViewModels.Playlists;

public partial class PlaylistTabViewModel : ObservableRecipient,
    IRecipient<ConfirmAddItemsToPlaylist>, 
    IRecipient<InterrogatePlaylistItem>, 
    IRecipient<ExpandedPlaylistItem>,
    IRecipient<RequestInterrogateMessage>,
    IPlaylists
{
    private readonly IDialogService _DialogService;
    private readonly ILocalizer _Localizer;
    private readonly Func<PlaylistViewModel> _PlaylistFactory;
    private readonly Func<BaseInputNode, PlaylistItemViewModel> _PlaylistItemFactory;
    private readonly Func<AddToPlaylistDialogViewModel> _AddDialogFactory;
    
    /// <summary>
    /// Set together with ActiveItem and read by NextItem and PreviousItem, but it raises no change
    /// notification of its own.
    /// </summary>
    public PlaylistViewModel? ActivePlaylist { get; private set; }
    
    /// <summary>
    /// Setting this raises notifications for NextItem and PreviousItem and runs OnActiveItemChanged
    /// to update focus.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NextItem), nameof(PreviousItem))]
    private PlaylistItemViewModel? _ActiveItem;

    public ConcurrentCollection<PlaylistViewModel> Playlists { get; } = [];

    public ConcurrentCollection<PlaylistTreeItemViewModel> Selected { get; } = [];
    
    public PlaylistTabViewModel(
        IMessenger messenger,
        ILocalizer localizer,
        IDialogService dialogService,
        IDispatcher dispatcher,
        Func<PlaylistViewModel> playlistFactory,
        Func<BaseInputNode, PlaylistItemViewModel> playlistItemFactory,
        Func<AddToPlaylistDialogViewModel> addDialogFactory) : base(messenger)
    {
        _Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _PlaylistFactory = playlistFactory ?? throw new ArgumentNullException(nameof(playlistFactory));
        _PlaylistItemFactory = playlistItemFactory ?? throw new ArgumentNullException(nameof(playlistItemFactory));
        _AddDialogFactory = addDialogFactory ?? throw new ArgumentNullException(nameof(addDialogFactory));
        
        // Both commands' can-execute checks read Selected, so they are re-evaluated through the
        // dispatcher on every selection change.
        Selected.CollectionChanged += async (_,_) =>
        {
            await RemoveSelectedCommand.DispatchCanExecuteChangedAsync(dispatcher);
            await RenamePlaylistCommand.DispatchCanExecuteChangedAsync(dispatcher);
        };
        
        // Each change to the playlist set is reported as a project change.
        Playlists.CollectionChanged += (_,_) =>
        {
            Messenger.Send(new ProjectItemChangedMessage());
        };
        
        // This registers the message on the QualityControl token channel; RegisterAll below also
        // registers every IRecipient interface on the default channel, so
        // RequestInterrogateMessage is handled from both.
        messenger.Register<RequestInterrogateMessage, ContentTypeToken>(this, ContentType.QualityControl);
        
        messenger.RegisterAll(this);
    }

    private void Clear()
    {
        // Setting ActiveItem to null also runs OnActiveItemChanged, which unfocuses every item.
        ActivePlaylist = null;
        ActiveItem = null;
    }

    [RelayCommand(CanExecute = nameof(CanRemoveSelected))]
    private async Task RemoveSelected()
    {
        var result = await _DialogService.ShowMessageAsync(_Localizer.GetString(LocalizationKey.PlaylistTabView_DeleteDialog_Title),
                _Localizer.GetString(LocalizationKey.PlaylistTabView_DeleteDialog_Message),
                MessageDialogStyle.AffirmativeAndNegative)
            .ConfigureAwait(false);

        // Any answer other than Affirmative, including a dismissed dialog, leaves everything
        // unchanged.
        if (result is not MessageDialogResult.Affirmative)
            return;

        // The loops work on a copy, so they run over a fixed list even if removals change
        // Selected.
        var selected = Selected.ToList();

        // A selected item is removed from every playlist, not only from the one it appears under.
        foreach (var item in selected.OfType<PlaylistItemViewModel>())
            Playlists.ForEach(p => p.Items.Remove(item));
        
        foreach (var playlist in selected.OfType<PlaylistViewModel>())
            Playlists.Remove(playlist);
    }

    private bool CanRemoveSelected()
    {
        return Selected.Count > 0;
    }
    
    private async Task<string?> GetPlaylistNameFromUser(string? prePopulate)
    {
        // A null argument means a new playlist, so the field starts with the localized default
        // name.
        prePopulate ??= _Localizer.GetString(LocalizationKey.PlaylistTabView_DefaultPlaylistName);
        
        var field = await _DialogService.GetStringInputAsync(_Localizer.GetString(LocalizationKey.PlaylistTabView_GetNameDialog_Title),
                _Localizer.GetString(LocalizationKey.PlaylistTabView_GetNameDialog_Message),
                prePopulate)
            .ConfigureAwait(false);
        
        // An empty or whitespace answer becomes null, which callers treat as a cancel.
        return string.IsNullOrWhiteSpace(field) ? null : field;
    }
    
    [RelayCommand(CanExecute = nameof(CanRenamePlaylist))]
    private async Task RenamePlaylist(PlaylistViewModel playlist)
    {
        var name = await GetPlaylistNameFromUser(playlist.Name).ConfigureAwait(false);

        if (name is not null)
            playlist.Name = name;
    }

    private bool CanRenamePlaylist()
    {
        // The command parameter is ignored here: with two playlists selected, or only items
        // selected, rename is disabled.
        return Selected.OfType<PlaylistViewModel>().Count() == 1;
    }

    [RelayCommand]
    private async Task AddNewPlaylist()
    {
        var name = await GetPlaylistNameFromUser(null).ConfigureAwait(false);

        if (name is null)
            return;
        
        var playlist = _PlaylistFactory();
        playlist.Name = name;
        
        Playlists.Add(playlist);
    }
    
    void IRecipient<ExpandedPlaylistItem>.Receive(ExpandedPlaylistItem message)
    {
        // Only an expansion counts; a playlist that collapses leaves the others as they are.
        if (message.Source is not PlaylistViewModel { IsExpanded: true } playlist)
            return;

        Playlists.Where(x => x != playlist)
            .ForEach(x => x.IsExpanded = false);
    }
    
    async void IRecipient<ConfirmAddItemsToPlaylist>.Receive(ConfirmAddItemsToPlaylist message)
    {
        var dialog = _AddDialogFactory();
        var result = await _DialogService.ShowDialog(dialog).ConfigureAwait(false);

        if (!result)
            return;

        PlaylistViewModel? playlist;
        
        // A new playlist is made only when AddToExisting is false and a name is given; otherwise
        // SelectedPlaylist is used, and if that is null nothing is added.
        if (dialog?.AddToExisting is false && dialog.NewPlaylistName is { } name)
        {
            playlist = _PlaylistFactory();
            playlist.Name = name;
            Playlists.Add(playlist);
        }
        else
            playlist = dialog.SelectedPlaylist;

        if (playlist is null)
            return;

        foreach (var node in message.Nodes)
            playlist.AddItem(node);
    }
    
    void IRecipient<InterrogatePlaylistItem>.Receive(InterrogatePlaylistItem message)
    {
        ActiveItem = message.PlaylistItem;
        // Matching by reference finds the playlist that holds this exact item; if none does,
        // ActivePlaylist is null and NextItem and PreviousItem both return null.
        ActivePlaylist = Playlists.FirstOrDefault(x => x.Items.Contains(message.PlaylistItem, ReferenceEqualityComparer.Instance));
    }
    
    partial void OnActiveItemChanged(PlaylistItemViewModel? value)
    {
        // Every item's Focused flag is rewritten, so at most the new active item stays focused,
        // and null unfocuses all.
        Playlists.SelectMany(x => x.Items)
            .ForEach(n => n.Focused = n == value);
    }
    
    public PlaylistItemViewModel? NextItem
    {
        get
        {
            if (ActiveItem is null)
                return null;
            
            if (ActivePlaylist?.Items.IndexOf(ActiveItem) is not { } current)
                return null;

            // With items [A, B, C], active B has index 1 and gives C; active C gives index 3,
            // which is out of range, so the result is null.
            return ActivePlaylist.Items.ElementAtOrDefault(current + 1);
        }
    }
    
    public PlaylistItemViewModel? PreviousItem
    {
        get
        {
            if (ActiveItem is null)
                return null;
            
            if (ActivePlaylist?.Items.IndexOf(ActiveItem) is not { } current)
                return null;

            // With active A at index 0, index -1 is out of range and ElementAtOrDefault returns
            // null.
            return ActivePlaylist.Items.ElementAtOrDefault(current - 1);
        }
    }

    IReadOnlyList<IPlaylists.Playlist> IPlaylists.GetSaveData()
    {
        // Items are stored by node id and notes only; the node is resolved again at load time.
        return Playlists.Select(x => new IPlaylists.Playlist 
        { 
            Name = x.Name,
            IsExpanded = x.IsExpanded,
            Items = Array.AsReadOnly<IPlaylists.PlaylistItem>([.. x.Items.Select(i => new IPlaylists.PlaylistItem(i.Node.Id, i.Notes))])
        }).ToList();
    }
    
    void IPlaylists.LoadFromSaveData(IReadOnlyList<IPlaylists.Playlist> saveData, ILookup<Guid, BaseInputNode> nodes)
    {
        static PlaylistItemViewModel? Get(IPlaylists.PlaylistItem item, ILookup<Guid, BaseInputNode> nodes, Func<BaseInputNode, PlaylistItemViewModel> factory)
        {
            // An id with no node in the lookup yields null and the item is dropped; if the id has
            // several nodes, the first one is used.
            if (nodes[item.NodeId].FirstOrDefault() is not { } node)
                return null;
                    
            var vm = factory(node);
            vm.Notes = item.Notes;
                    
            return vm;
        }

        // The active item and playlist are cleared first, because they would otherwise point at
        // view models that the replaced playlists no longer hold.
        Clear();
        
        Playlists.ReplaceAll(saveData.Select(entry =>
        {
            var playlist = _PlaylistFactory();
            playlist.Name = entry.Name;
            playlist.IsExpanded = entry.IsExpanded;
            
            playlist.Items.AddRange(entry.Items
                .Select(item => Get(item, nodes, _PlaylistItemFactory))
                .OfType<PlaylistItemViewModel>());
            
            return playlist;
        }).ToList());
    }

    void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message)
    {
        // Interrogating the node that is already active keeps the selection; any other node clears
        // it.
        if (message.Node != ActiveItem?.Node)
            Clear();
    }
}

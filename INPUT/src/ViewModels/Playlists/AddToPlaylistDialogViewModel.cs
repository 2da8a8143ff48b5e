/*
 * Holds the choices of a dialog that adds to an existing playlist or to a new, named one, and
 * decides when its affirmative action is allowed. Each of the three observable fields re-queries
 * AffirmativeCommand when it changes, so the command's enabled state keeps following
 * CanExecuteAffirmative.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;

namespace INPUT.ViewModels.Playlists;

public partial class AddToPlaylistDialogViewModel : DialogViewModel
{
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    private PlaylistViewModel? _SelectedPlaylist;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    private string? _NewPlaylistName;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AffirmativeCommand))]
    private bool _AddToExisting;

    public IReadOnlyList<PlaylistViewModel> Playlists { get; }

    public AddToPlaylistDialogViewModel(IPlaylists playlists,
                                        ILocalizer localizer,
                                        IMessenger messenger,
                                        IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        NewPlaylistName = localizer.GetString(LocalizationKey.PlaylistTabView_DefaultPlaylistName);
        SelectedPlaylist = playlists.Playlists.FirstOrDefault();
        // Starts in existing-playlist mode only when at least one playlist exists; otherwise it
        // starts in new-playlist mode with the localized default name.
        AddToExisting = SelectedPlaylist is not null;
        // ToList takes a snapshot, so playlists added later do not appear in this list.
        Playlists = playlists.Playlists.ToList();
    }

    protected override bool CanExecuteAffirmative()
    {
        if (AddToExisting)
        {
            return SelectedPlaylist is not null;
        }

        // In new-playlist mode, a null, empty or all-space name disables the action.
        return !string.IsNullOrWhiteSpace(NewPlaylistName);
    }
}

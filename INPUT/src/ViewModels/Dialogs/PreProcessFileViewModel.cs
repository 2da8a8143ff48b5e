/*
 * Dialog model that asks whether a source file should be preprocessed with a given transcoder,
 * with yes and no answers for this file or for all. A yes answer first asks the user for an output
 * directory; if none comes back, the dialog stays open with its state unchanged. Either answer
 * records ApplyToAll and then closes through the base affirmative or negative handler.
 */
using INPUT.Interfaces;
using INPUT.Lib.FileList;
using INPUT.Lib.CalreroParser;
using INPUT.Messages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.IO;

namespace INPUT.ViewModels.Dialogs;

public partial class PreProcessFileViewModel : DialogViewModel
{
    readonly IDialogService _DialogService;

    [ObservableProperty]
    ITranscodeFormat _Transcoder;

    [ObservableProperty]
    DvrFileInfo _Source;

    [ObservableProperty]
    bool _ApplyToAll;

    public PreProcessFileViewModel( IDialogService dialogService, IMessenger messenger, IDispatcher dispatcher ) : base( messenger, dispatcher )
    {
        _DialogService = dialogService;
    }

    public DirectoryInfo SelectedOutputDirectory
    {
        get; set;
    }

    [RelayCommand]
    void Yes()
    {
        Yes( false );
    }

    [RelayCommand]
    void YesToAll()
    {
        Yes( true );
    }

    void Yes( bool applyToAll )
    {
        // A result that is not a DirectoryInfo, such as null, returns early without closing or
        // changing ApplyToAll.
        if( _DialogService.GetDirectoryFromUser( null ) is DirectoryInfo directory )
        {
            SelectedOutputDirectory = directory;
        }
        else
        {
            return;
        }

        // Set before OnAffirmative so anything reacting to the close reads the final choice.
        ApplyToAll = applyToAll;
        OnAffirmative();
    }

    [RelayCommand]
    void No()
    {
        No( false );
    }

    [RelayCommand]
    void NoToAll()
    {
        No( true );
    }

    void No( bool applyToAll )
    {
        // Cleared so a no answer never carries a directory picked earlier.
        SelectedOutputDirectory = default!;
        ApplyToAll = applyToAll;
        OnNegative();
    }
}

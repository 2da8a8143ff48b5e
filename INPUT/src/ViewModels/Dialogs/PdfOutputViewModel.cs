/*
 * Adds the same signature-page option to the plain file output dialog model, which, unlike the
 * node variant, takes no node list or name processor.
 */
using INPUT.Interfaces;
using INPUT.Models;
using INPUT.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

namespace INPUT.ViewModels.Dialogs;

public partial class PdfOutputViewModel : FileOutputViewModel
{
    /// <summary>
    /// Defaults to true, so a signature page is included unless the user clears it.
    /// </summary>
    [ObservableProperty]
    bool _IncludeSignaturePage = true;

    public PdfOutputViewModel( IDialogService dialogService, IMessenger messenger, IDispatcher dispatcher, ILocalizer stringLocalizer, DialogData dialogData ) : base( dialogService, messenger, dispatcher, stringLocalizer, dialogData )
    {
        SupportsSignature = true;
    }
}

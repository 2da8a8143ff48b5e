/*
 * Holds the list of files whose preprocessing failed so a dialog can show them; it starts empty,
 * so bindings see an empty list rather than null before Files is assigned.
 */
using INPUT.ComponentModel;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.FileList;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using static INPUT.Properties.Resources;

namespace INPUT.ViewModels.Dialogs.Preprocessing;

public partial class PreprocessFailedViewModel : DialogViewModel
{
    [ObservableProperty]
    private IReadOnlyList<DvrFileInfo> _Files = System.Array.Empty<DvrFileInfo>();

    public PreprocessFailedViewModel(IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
    }
}

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;

namespace INPUT.ViewModels.FileList;

/// <summary>
/// Asks whether the listed paths, which the ignore-files settings exclude, are to be left out.
/// </summary>
public partial class IgnoreFilesViewModel : Dialogs.DialogViewModel
{
    [ObservableProperty]
    private IReadOnlyList<string> _Paths = [];

    public IgnoreFilesViewModel(IMessenger messenger, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
    }
}

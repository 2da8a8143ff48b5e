/*
 * Holds a zip extraction's inputs, the source file, output folder and an overwrite flag that
 * starts true, as toolkit-generated observable properties. It also provides a Browse command that
 * asks the dialog service for a folder.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.ViewModels.Dialogs;

namespace INPUT.ViewModels.FileList;

public partial class ExtractZipViewModel : Dialogs.DialogViewModel
{
    private readonly IDialogService _DialogService;

    [ObservableProperty]
    private string _SourceFile = string.Empty;
    [ObservableProperty]
    private string _OutputFolder = string.Empty;
    [ObservableProperty]
    private bool _OverwriteExistingFiles = true;

    public ExtractZipViewModel(IMessenger messenger, IDialogService dialogService, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(dialogService);
        _DialogService = dialogService;
    }

    [RelayCommand]
    private void Browse()
    {
        // The current OutputFolder is passed to the dialog service. If no directory comes back,
        // OutputFolder keeps its value.
        if (_DialogService.GetDirectoryFromUser(OutputFolder) is { } directory)
            OutputFolder = directory.FullName;
    }
}

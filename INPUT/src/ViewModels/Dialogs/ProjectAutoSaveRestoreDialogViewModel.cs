/*
 * Dialog model holding the path of a project file for the user to decide whether to restore it.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Messages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.ViewModels.Dialogs;

public partial class ProjectAutoSaveRestoreDialogViewModel : DialogViewModel
{
    [ObservableProperty]
    string _FilePath;

    public ProjectAutoSaveRestoreDialogViewModel( string filePath, IMessenger messenger, Interfaces.IDispatcher dispatcher ) : base( messenger, dispatcher )
    {
        // Guard throws on a null or empty path, so the dialog always has a file to show.
        Guard.IsNotNullOrEmpty( filePath );

        FilePath = filePath;
    }
}

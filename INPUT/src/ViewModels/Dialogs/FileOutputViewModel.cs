/*
 * Backs a dialog where the user picks an output directory and file name, both seeded from
 * DialogData. On confirmation, CheckConflicts looks for an existing file at OutputPath and, if one
 * is there, asks the user how to resolve it. The answer is kept in ConflictStrategy. OutputPath
 * applies MakeUnique renaming only once that answer is stored, so the final path should be read
 * after confirmation.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using INPUT.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Utilities;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services;

namespace INPUT.ViewModels.Dialogs;

public partial class FileOutputViewModel : DialogViewModel
{
    public FileOutputViewModel(IDialogService dialogService, CommunityToolkit.Mvvm.Messaging.IMessenger messenger, IDispatcher dispatcher, ILocalizer stringLocalizer, DialogData dialogData) : base(messenger, dispatcher)
    {
        ArgumentNullException.ThrowIfNull(dialogService);
        ArgumentNullException.ThrowIfNull(stringLocalizer);
        ArgumentNullException.ThrowIfNull(dialogData);

        DialogService = dialogService;
        StringLocalizer = stringLocalizer;
        DialogData = dialogData;

        Directory = dialogData.InitialDirectory;
        FileName = dialogData.FileName;
    }

    protected IDialogService DialogService { get; }

    protected ILocalizer StringLocalizer { get; }

    public virtual DialogData DialogData { get; private init; }

    [ObservableProperty]
    private bool _HasInputNode;

    [ObservableProperty, Required]
    private string? _Directory;

    [ObservableProperty, Required]
    private string? _FileName;

    protected FileConflictStrategy? ConflictStrategy { get; private set; }

    public string? Title => DialogData?.Title;

    public bool SupportsSignature { get; protected init; }

    [RelayCommand]
    private void Browse()
    {
        // A null or blank directory leaves the current selection untouched.
        if (DialogService.GetDirectoryFromUser() is { } directoryInfo && !string.IsNullOrWhiteSpace(directoryInfo.FullName))
        {
            Directory = directoryInfo.FullName;

            // Fills in a default name only when none is set, so an existing name survives a
            // directory change.
            if (string.IsNullOrWhiteSpace(FileName))
            {
                FileName = "Report";
            }
        }
    }

    protected override async void OnAffirmative()
    {
        // ConfigureAwait(true) resumes on the captured context, so the property update and the
        // base call run where the command was invoked.
        ConflictStrategy = await CheckConflicts().ConfigureAwait(true);

        // A null strategy means the overwrite prompt gave no choice, so the dialog stays open.
        if (ConflictStrategy is null)
        {
            return;
        }
        else
        {
            base.OnAffirmative();
        }
    }

    protected virtual async Task<FileConflictStrategy?> CheckConflicts()
    {
        // Unless an earlier confirmation stored MakeUnique, OutputPath returns the plain combined
        // path here.
        if (OutputPath() is { } filePath && filePath.Length > 0 && File.Exists(filePath))
        {
            return await DialogService.PromptToOverwriteFile(StringLocalizer).ConfigureAwait(false);
        }

        return FileConflictStrategy.Overwrite;
    }

    public string OutputPath() => OutputPath(FileName);

    protected string OutputPath(string? fileName)
    {
        // Returns an empty string when either the directory or the file name is blank.
        if (Directory is string dir && !string.IsNullOrWhiteSpace(dir) && !string.IsNullOrWhiteSpace(fileName))
        {
            if (DialogData is not null)
            {
                fileName = PathHelper.EnsureExtension(fileName, DialogData.DefaultExtension);
            }

            string path = System.IO.Path.Combine(dir, fileName);

            // With MakeUnique and an existing file, PathHelper supplies a different name; under
            // any other strategy the existing path is returned as is.
            if (ConflictStrategy == FileConflictStrategy.MakeUnique)
            {
                if (File.Exists(path))
                {
                    //Uniquely name the file if there is a rename conflict strategy:
                    path = PathHelper.GetUniqueFileName(path);
                }
            }

            return path;
        }
        return string.Empty;
    }
}

/*
 * Backs a dialog where the user picks one kind of input (files, a folder, a named group or an
 * image-sequence folder) and stores that choice in one of its read-only properties before closing
 * through OnAffirmative. Each command asks the dialog service for the user's choice. Most commands
 * return without closing when nothing usable comes back. If a project file is picked, the dialog
 * sends a load message and sets IsProjectLoaded instead of storing files. Image sequences depend
 * on a license feature that is checked once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Ffmpeg;
using INPUT.Messages;
using INPUT.Models;
using INPUT.Projects;
using INPUT.Properties;
using INPUT.Utilities;
using JetBrains.Annotations;

namespace INPUT.ViewModels.Dialogs;

public partial class InputSelectionViewModel : DialogViewModel
{
    private readonly IDialogService _DialogService;
    private readonly IFeatureToggle _FeatureToggle;
    private readonly ILocalizer _StringLocalizer;

    [ObservableProperty]
    private bool _IsAddImageSequenceDisabled;

    public IList<FileInfo> Files { get; private set; } = new List<FileInfo>();

    public InputSelectionViewModel([NotNull] IDialogService dialogService, [NotNull] IFeatureToggle featureToggle,
        [NotNull] ILocalizer stringLocalizer,
        [NotNull] IMessenger messenger, [NotNull] IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _FeatureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        // The flag is set only here, so it keeps its construction-time value for the dialog's
        // lifetime.
        IsAddImageSequenceDisabled = !_FeatureToggle.IsFeatureEnabled(LicenseFeature.LeviathanStills);
    }

    public string? FileGroupName { get; private set; }
    public DirectoryInfo? Directory { get; private set; }
    public bool IsProjectLoaded { get; private set; }

    public string ImageSequencePattern { get; private set; } = null!;

    [RelayCommand]
    private void AddFile()
    {
        var files = _DialogService.GetFilesFromUser(DialogData.AllFiles);

        if (!files.Any())
        {
            return;
        }

        // Walks the project extensions in their own order and collects matching picked files
        // case-insensitively, so when several project files are picked, the one loaded follows
        // extension order rather than selection order.
        var projectFile =
            ProjectViewModel.AllExtensions.SelectMany(
                x => files.Where(f => string.Equals(x, f.Extension, StringComparison.OrdinalIgnoreCase)));

        var file = projectFile.FirstOrDefault();

        if (file != null)
        {
            IsProjectLoaded = true;
            Messenger.Send(new LoadProjectMessage(file));
        }
        else
        {
            // The list is sorted with the natural file-name comparer and copied into a new list,
            // so Files does not depend on the dialog service's result.
            Files = files.Where(x => !ProjectViewModel.AllExtensions.Contains(x.Extension, StringComparer.OrdinalIgnoreCase))
                .OrderBy(x => x, new WindowsNaturalFileInfoNameComparer())
                .ToList();
        }

        // This is reached from both branches, so the dialog closes affirmatively whether a project
        // was sent for loading or a file list was stored.
        OnAffirmative();
    }

    [RelayCommand]
    private void AddFolder()
    {
        // A cancelled pick still closes affirmatively, so anything reading Directory must handle
        // null.
        Directory = _DialogService.GetDirectoryFromUser();

        OnAffirmative();
    }

    [RelayCommand]
    private async Task AddGroup()
    {
        var groupName = await _DialogService.GetStringInputAsync(
            _StringLocalizer.GetString(LocalizationKey.InputSelection_CreateFolderDialog_Title_Text)!,
            _StringLocalizer.GetString(LocalizationKey.InputSelection_CreateFolderDialog_Body_Text)!).ConfigureAwait(true);

        // A blank or whitespace-only name leaves FileGroupName unchanged and keeps the dialog
        // open.
        if (!string.IsNullOrWhiteSpace(groupName))
        {
            FileGroupName = groupName;
            OnAffirmative();
        }
    }
    
    [RelayCommand]
    private async Task AddImageSequence()
    {
        // The command stays runnable when unlicensed and shows the unlicensed-feature message
        // without closing the dialog.
        if (IsAddImageSequenceDisabled)
        {
            await _FeatureToggle.ShowUnlicensedFeatureMessage(LicenseFeature.LeviathanStills).ConfigureAwait(true);
            return;
        }
        
        var directory = _DialogService.GetDirectoryFromUser();

        if (directory != null)
        {
            // The pattern comes from the folder's contents. A blank result means no usable
            // sequence, so the dialog stays open.
            var imageSequencePattern = FfmpegImageFilePatternExtractor.GetPattern(directory);

            if (!string.IsNullOrWhiteSpace(imageSequencePattern))
            {
                ImageSequencePattern = imageSequencePattern;
                OnAffirmative();
            }
        }
    }
}

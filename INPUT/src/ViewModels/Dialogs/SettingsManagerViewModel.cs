/*
 * Lets a settings dialog read and write several stored option sets: getters read each store's
 * CurrentValue and setters push changes through Update, so most properties hold no local copy. The
 * constructor checks its dependencies, builds the language list, picks the entry matching the
 * stored language code and loads the ignored extensions. Changing the scratch disk path copies the
 * old temp directory's contents to the new one and deletes the old directory only after a complete
 * copy. Ignored-extension rows start as drafts (IsNew true), are confirmed or discarded, and only
 * confirmed rows are ever written to the store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Settings;
using INPUT.Localization;
using INPUT.Models;
using INPUT.Pdf;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Settings;
using INPUT.Views.Interrogate;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;
using NLog;

using ArgumentException = System.ArgumentException;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using IDispatcher = INPUT.Interfaces.IDispatcher;

namespace INPUT.ViewModels.Dialogs;

public partial class SettingsManagerViewModel : DialogViewModel
{
    private readonly IDialogService _DialogService = null;
    private readonly IWriteableOptions<WorkflowOptions> _Settings;
    private readonly IWriteableOptions<PdfReportOptions> _PdfOptions;
    private readonly IWriteableOptions<LocalStorage> _StorageOptions;
    private readonly IWriteableOptions<InterrogateSettings> _InterrogateOptions;
    private readonly IWriteableOptions<GeneralAppSettings> _AppOptions;
    private readonly IWriteableOptions<IgnoreFilesSettings> _IgnoreFiles;
    private readonly BindingList<Setting> _Settings_ = [];
    /// <summary>
    /// Holds the raw text typed for IgnoreSmallerFiles, even when it does not parse, so the field
    /// keeps showing what the user typed while the store keeps its last valid number.
    /// </summary>
    private string _IgnoreSmallerFiles = null;
    /// <summary>
    /// Rows of the ignored-extensions editor, including unconfirmed draft rows that are never
    /// persisted.
    /// </summary>
    private readonly ObservableCollection<SettingManager.IgnoreExtension> _IgnoredExtension = [];
    private readonly ILocalizer _StringLocalizer;
    private readonly ITempFileManager _TempFileManager;
    /// <summary>
    /// True while the ScratchDiskPath setter is copying; the scratch disk command's can-execute
    /// check reads it.
    /// </summary>
    private bool _IsCopyingScratchDisk;
    private LanguageType _SelectedLanguageType;
    private static NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();

    public IList<Setting> Settings => _Settings_;

    public SettingsManagerViewModel(
        ILocalizer stringLocalizer,
        ITempFileManager tempFileManager,
        IDialogService dialogService,
        IFeatureToggle featureToggle,
        IMessenger messenger,
        IWriteableOptions<WorkflowOptions> settings,
        IWriteableOptions<PdfReportOptions> pdfOptions,
        IWriteableOptions<LocalStorage> storageOptions,
        IWriteableOptions<InterrogateSettings> interrogateOptions,
        IWriteableOptions<GeneralAppSettings> appOptions,
        IWriteableOptions<IgnoreFilesSettings> ignoreFiles,
        IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        // The feature toggle is only needed while building the language list, so it is checked but
        // not stored.
        ArgumentNullException.ThrowIfNull(featureToggle, nameof(featureToggle));

        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        _PdfOptions = pdfOptions ?? throw new ArgumentNullException(nameof(pdfOptions));
        _StorageOptions = storageOptions ?? throw new ArgumentNullException(nameof(storageOptions));
        _InterrogateOptions = interrogateOptions ?? throw new ArgumentNullException(nameof(interrogateOptions));
        _AppOptions = appOptions ?? throw new ArgumentNullException(nameof(appOptions));
        _IgnoreFiles = ignoreFiles ?? throw new ArgumentNullException(nameof(ignoreFiles));

        OpenDefaultOutputDirectoryCommand = new RelayCommand(OnSelectDefaultOutputDirectoryCommand);
        OpenScratchDiskPathCommand = new RelayCommand(OnSelectScratchDiskPathCommand, () => !_IsCopyingScratchDisk);
        // Sorted by display name, ignoring case, using the culture current at construction, so the
        // order can differ between UI languages.
        List<LanguageType> languages = new[]
        {
            new LanguageType("Čeština", "cs-CZ"),
            new LanguageType("Deutsch (Deutschland)", "de-DE"), new LanguageType("English (United Kingdom)", "en-GB"),
            new LanguageType("English (United States)", "en-US"),
            new LanguageType("Español (Colombia)", "es-CO"), new LanguageType("Español (México)", "es-MX"),
            new LanguageType("Español (Perú)", "es-PE"), new LanguageType("Español (USA)", "es-US"),
            new LanguageType("Français (Canada)", "fr-CA"),
            new LanguageType("Français (France)", "fr-FR"),
            new LanguageType("Italiano (Svizzera)", "it-CH"), new LanguageType("Italiano (Italia)", "it-IT"),
            new LanguageType("Norsk bokmål (Norway)", "nb-NO"), new LanguageType("Polski (Poland)", "pl-PL"),
            new LanguageType("Português (Portugal)", "pt-PT"), new LanguageType("Português (Brasil)", "pt-BR"),
            new LanguageType("简体中文 (中国)", "zh-CN")
        }.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

        // When the feature is enabled, an extra es-US entry goes to the top; the default entry
        // inserted next pushes it to position 1.
        if (featureToggle.IsFeatureEnabled(LicenseFeature.SpanishModel)) languages.Insert(0,
            new LanguageType("Español (USA)", "es-US"));

        // The default-language entry is always at index 0, which makes it the fallback chosen by
        // Languages.First() below.
        languages.Insert(0,
            new LanguageType(_StringLocalizer.GetString(LocalizationKey.SettingsWindow_LanguageOption_DefaultLanguage_Text),
                LanguageType.DefaultLanguageCode));
        Languages = languages;

        var languageCode = _AppOptions.CurrentValue.LanguageCode;
        // Assigning the field rather than the property avoids changing the culture, rewriting the
        // store and showing the restart message at startup. Matching is on the exact code: a
        // stored "fr-FR" selects Français (France), while an unknown code selects the default
        // entry; with duplicate codes the first match wins.
        _SelectedLanguageType = Languages.FirstOrDefault(languageType => languageType.LanguageCode == languageCode) ??
                                Languages.First();

        // Each stored extension becomes a confirmed row (IsNew false).
        _IgnoredExtension.AddRange(_IgnoreFiles.CurrentValue.Extensions
            .Select(x => new SettingManager.IgnoreExtension(x, false)) ?? Array.Empty<SettingManager.IgnoreExtension>());
        // Attached after the initial fill so loading does not write back; every later add, remove
        // or clear rewrites the stored list.
        _IgnoredExtension.CollectionChanged += (_, _) => { SaveIgnoreExtensionSettings(); };
    }

    /// <summary>
    ///     Compares two extensions case-insensitively after trimming whitespace and removing prefixing dot characters.
    /// </summary>
    internal static bool IsExtensionMatch(string left, string right) =>
        string.Equals(left.Trim().TrimStart('.'), right.Trim().TrimStart('.'), StringComparison.OrdinalIgnoreCase);

    public IList<LanguageType> Languages { get; }

    public LanguageType SelectedLanguageType
    {
        get => _SelectedLanguageType;
        set
        {
            // SetProperty returns false for an equal value, so choosing the already selected
            // language changes nothing and shows no message.
            if (SetProperty(ref _SelectedLanguageType, value))
            {
                // The culture and the stored code are both updated before the message is shown.
                CultureInfo.CurrentUICulture = new CultureInfo(value.LanguageCode);
                _AppOptions.Update(x => x.LanguageCode = value.LanguageCode);

                _DialogService.ShowMessageAsync(
                    _StringLocalizer.GetString(LocalizationKey.SettingsWindow_ChangeLanguageDialogTitle_Text),
                    _StringLocalizer.GetString(LocalizationKey.SettingsWindow_ChangeLanguageMessage_Text));
            }
        }
    }

    public RelayCommand OpenDefaultOutputDirectoryCommand { get; }
    public RelayCommand OpenScratchDiskPathCommand { get; }

    public bool AutoNameMarkers
    {
        get => _InterrogateOptions.CurrentValue.AutoNameMarkers;
        set
        {
            _InterrogateOptions.Update(x => x.AutoNameMarkers = value);
            OnPropertyChanged();
        }
    }


    public Color? DefaultMarkerColor
    {
        // Parsed from the stored string on every read. The setter stores Color.ToString(), the
        // "#AARRGGBB" form, so opaque red is saved as "#FFFF0000" and parses back to the same
        // colour.
        get => (Color?)ColorConverter.ConvertFromString(_AppOptions.CurrentValue.DefaultMarkerColor);
        set
        {
            _AppOptions.Update(x => x.DefaultMarkerColor = value.ToString());
            OnPropertyChanged();
        }
    }

    public Color? DefaultSubclipColor
    {
        // Same stored-string round trip as DefaultMarkerColor.
        get => (Color?)ColorConverter.ConvertFromString(_AppOptions.CurrentValue.DefaultSubclipColor);
        set
        {
            _AppOptions.Update(x => x.DefaultSubclipColor = value.ToString());
            OnPropertyChanged();
        }
    }

    public Color? DefaultCameraColor
    {
        // Same stored-string round trip as DefaultMarkerColor.
        get => (Color?)ColorConverter.ConvertFromString(_AppOptions.CurrentValue.DefaultCameraColor);
        set
        {
            _AppOptions.Update(x => x.DefaultCameraColor = value.ToString());
            OnPropertyChanged();
        }
    }


    public bool ResumePlayback
    {
        get => _InterrogateOptions.CurrentValue.ResumePlayback;
        set
        {
            _InterrogateOptions.Update(x => x.ResumePlayback = value);
            OnPropertyChanged();
        }
    }

    public bool CountFramesFromZero
    {
        get => _AppOptions.CurrentValue.CountFramesFromZero;
        // Unlike most neighbouring setters, this one raises no PropertyChanged.
        set => _AppOptions.Update(x => x.CountFramesFromZero = value);
    }

    public int ProjectBackupIntervalMinutes
    {
        get => _AppOptions.CurrentValue.ProjectBackupInterval;
        set
        {
            // Values below 1 are rejected before anything is stored: 0 throws and leaves the
            // stored interval unchanged, while 1 is accepted.
            if (value < 1) throw new ArgumentException(_StringLocalizer.GetString(LocalizationKey.Error_Out_Of_Range, 0),
                nameof(value));
            _AppOptions.Update(x => x.ProjectBackupInterval = value);
            OnPropertyChanged();
        }
    }

    public string ScratchDiskPath
    {
        get => _StorageOptions.CurrentValue.WorkingDirectory;
        set
        {
            // Only a real change starts a copy; assigning the current path does nothing and raises
            // no notification.
            if (value != _StorageOptions.CurrentValue.WorkingDirectory)
            {
                _IsCopyingScratchDisk = true;
                {
                    // Order matters: this read precedes the store update and the second read
                    // follows it, so the two calls can return the temp locations before and after
                    // the change.
                    var tempDirectory = _TempFileManager.GetTempDirectory();

                    _StorageOptions.Update(x => x.WorkingDirectory = value);

                    var currentTempDirectory = _TempFileManager.GetTempDirectory();
                    // Runs synchronously on the calling thread; the label only appears in log
                    // messages.
                    var copied = CopyFolderContents(tempDirectory, currentTempDirectory, "copying");

                    // The old temp directory is kept when the copy did not complete.
                    if (copied)
                    {
                        try
                        {
                            Directory.Delete(tempDirectory, recursive: true);
                        }
                        catch (Exception ex)
                        {
                            // A failed delete is only logged, and the new path stays in effect.
                            Logger.Info(ex, $"Could not delete old temp directory {tempDirectory}.");
                        }
                    }

                    OnPropertyChanged();
                    _IsCopyingScratchDisk = false;
                }
            }
        }
    }

    public AppTheme Theme
    {
        get => _AppOptions.CurrentValue.AppTheme;
        // This SetProperty overload runs the update callback and raises the notification only when
        // the new value differs from the current one.
        set => SetProperty(Theme, value, v => _AppOptions.Update(x => x.AppTheme = v));
    }

    public string DefaultOutputDirectory
    {
        // A null stored value is shown as an empty string.
        get => _Settings.CurrentValue.DefaultOutputDirectory ?? string.Empty;
        set
        {
            _Settings.Update(x => x.DefaultOutputDirectory = value);
            OnPropertyChanged();
        }
    }

    public string DefaultOutputFileName
    {
        get => _Settings.CurrentValue.DefaultOutputFileName ?? string.Empty;
        // The store is written only when the value actually changes, as with Theme.
        set => SetProperty(DefaultOutputFileName, value, v => _Settings.Update(x => x.DefaultOutputFileName = v));
    }

    public string Signature
    {
        get => _PdfOptions.CurrentValue.Signature;
        // Writes straight to the store without raising PropertyChanged.
        set => _PdfOptions.Update(x => x.Signature = value);
    }

    public bool IgnoreEmptyFiles
    {
        get => _IgnoreFiles.CurrentValue.EmptyFiles;
        set => _IgnoreFiles.Update(x => x.EmptyFiles = value);
    }

    [IntegerValidation]
    [Display(Name = "SettingsWindow_SmallFiles_Text", ResourceType = typeof(Resources))]
    public string IgnoreSmallerFiles
    {
        // The first read formats the stored kilobyte count in the current culture and caches it;
        // later reads return the cached text, even when it is invalid.
        get => _IgnoreSmallerFiles ??= _IgnoreFiles.CurrentValue.SmallerFiles
            .ToString(CultureInfo.CurrentCulture);
        // The trailing true asks SetProperty to validate the new text against the attributes
        // above.
        set =>
            SetProperty(IgnoreSmallerFiles, value, v =>
                {
                    _IgnoreSmallerFiles = v;
                    // Only text that parses as an integer reaches the store: "250" stores 250,
                    // while "25a" stays on screen and the store keeps its previous value.
                    if (int.TryParse(v, NumberStyles.Integer, CultureInfo.CurrentCulture, out var kilobytes))
                        _IgnoreFiles.Update(x => x.SmallerFiles = kilobytes);
                }, true);
    }

    public IList<SettingManager.IgnoreExtension> IgnoredExtension => _IgnoredExtension;

    private void OnSelectScratchDiskPathCommand()
    {
        // The `is var` pattern always matches, so the null check alone decides; a cancelled dialog
        // leaves the path unchanged. Assigning the property starts the temp-folder copy.
        if (_DialogService.GetDirectoryFromUser(ScratchDiskPath) is var directoryInfo
                      && directoryInfo != null)
            ScratchDiskPath = directoryInfo.FullName;
    }

    private void OnSelectDefaultOutputDirectoryCommand()
    {
        // As with the scratch disk, a null result leaves the directory unchanged; this setter
        // copies nothing.
        if (_DialogService.GetDirectoryFromUser(DefaultOutputDirectory) is var directoryInfo
                      && directoryInfo != null)
            DefaultOutputDirectory = directoryInfo.FullName;
    }

    /// <summary>
    /// Copies files (overwriting existing ones) and then subfolders recursively, returning false at
    /// the first failure anywhere in the tree. A missing source counts as success with nothing
    /// copied.
    /// </summary>
    private static bool CopyFolderContents(string sourcePath, string destinationPath, string label)
    {
        // Both paths get a trailing backslash so that child names can be appended directly.
        if (!sourcePath.EndsWith(@"\", StringComparison.Ordinal))
            sourcePath = sourcePath + @"\";
        if (!destinationPath.EndsWith(@"\", StringComparison.Ordinal))
            destinationPath = destinationPath + @"\";

        try
        {
            if (Directory.Exists(sourcePath))
            {
                if (!Directory.Exists(destinationPath))
                    Directory.CreateDirectory(destinationPath);

                foreach (var file in Directory.EnumerateFiles(sourcePath))
                {
                    var dest = new FileInfo(file);
                    dest.CopyTo(destinationPath + @"\" + dest.Name, true);
                }

                foreach (var folder in Directory.EnumerateDirectories(sourcePath))
                {
                    var dest = new DirectoryInfo(folder);
                    // For example, copying C:\T\ whose subfolder is C:\T\a writes into D:\N\a; a
                    // false result from any child is passed straight up.
                    if (!CopyFolderContents(folder, destinationPath + dest.Name, label))
                        return false;
                }
            }
        }
        catch (Exception ex)
        {
            // An exception at any depth is logged and becomes false, which every enclosing call
            // then returns.
            Logger.Error(ex, $"Error {label} files from {sourcePath} to {destinationPath}");
            return false;
        }

        return true;
    }

    [RelayCommand]
    private void ConfirmAddExtension(SettingManager.IgnoreExtension item)
    {
        // A blank draft, or one matching a confirmed entry when case, surrounding spaces and
        // leading dots are ignored, is discarded: with "mp4" already saved, a draft ".MP4 " is
        // removed. The removal fires the collection handler, which saves.
        if (string.IsNullOrWhiteSpace(item.Extension) || IgnoredExtension.Any(x =>
                x.IsNew == false && IsExtensionMatch(x.Extension, item.Extension)))
        {
            DeleteIgnoredExtension(item);
            return;
        }

        // The stored text is trimmed but keeps any leading dot. The explicit save is needed
        // because changing a row's fields does not raise CollectionChanged.
        item.Extension = item.Extension.Trim();
        item.IsNew = false;
        SaveIgnoreExtensionSettings();
    }

    /// <summary>
    /// Removing a row fires the collection handler, so deletions are saved at once.
    /// </summary>
    [RelayCommand]
    private void DeleteIgnoredExtension(SettingManager.IgnoreExtension item) => _IgnoredExtension.Remove(item);

    /// <summary>
    /// The Add also fires a save, but the draft row is filtered out, so the stored list stays the
    /// same until it is confirmed.
    /// </summary>
    [RelayCommand]
    private void AddIgnoreExtension() => IgnoredExtension.Add(new SettingManager.IgnoreExtension(string.Empty, true));

    
    /// <summary>
    /// Rebuilds the whole stored array from the confirmed rows, in display order.
    /// </summary>
    private void SaveIgnoreExtensionSettings()
    {
        _IgnoreFiles.Update(x =>
        {
            x.Extensions = IgnoredExtension.Where(c => c.IsNew == false)
                .Select(f => f.Extension)
                .ToArray();
        });
    }

    [RelayCommand]
    private void RestoreIgnoredExtension()
    {
        // A fresh IgnoreFilesSettings instance supplies the default extensions. Clear discards any
        // drafts, and the collection events it and AddRange raise also save, ending with the same
        // defaults written to the store.
        var defaults = new IgnoreFilesSettings();
        _IgnoreFiles.Update(x => x.Extensions = defaults
            .Extensions);
        IgnoredExtension.Clear();
        _IgnoredExtension.AddRange(defaults.Extensions
            .Select(x => new SettingManager.IgnoreExtension(x, false)));
    }
}

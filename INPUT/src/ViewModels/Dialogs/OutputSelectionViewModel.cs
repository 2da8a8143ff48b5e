/*
 * Backs the output-selection dialog. It holds the chosen directory and file name, plus audio,
 * video and image encoding options, as bindable properties, and exposes Browse and
 * SaveDefaultFileName commands. Browse asks the dialog service for a folder, starting at the
 * directory last set in this session. Setting Directory records that value as the new session
 * default through its changing hook. SaveDefaultFileName saves the file name's stem to the
 * writeable workflow settings, and the change hooks keep the best-performance and best-quality
 * flags from both being true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.ComponentModel.Validation;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Lib.Common.Licensing;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using Microsoft.FeatureManagement;

namespace INPUT.ViewModels.Dialogs;

public partial class OutputSelectionViewModel : DialogViewModel
{
    #region Private Fields

    private readonly IDialogService _DialogService;

    private readonly IWriteableOptions<WorkflowOptions> _Settings;

    /// <summary>
    /// Holds the last value assigned to Directory, captured by OnDirectoryChanging. It stays null
    /// until Directory is first set, and until then Browse falls back to DialogData.
    /// </summary>
    private string? _SessionOutputPathDefault;
    #endregion Private Fields

    #region Public Properties

    public bool IsLossyOutput { get; set; }

    #endregion Public Properties

    #region Commands

    [RelayCommand]
    private void Browse()
    {
        // A missing DialogData is replaced with a new instance so the fallback read below needs no
        // null check.
        var dialogData = DialogData ?? new DialogData();
        var initialDirectory = !string.IsNullOrEmpty(SessionOutputPathDefault)
            ? SessionOutputPathDefault
            : dialogData.InitialDirectory;
        var directory = _DialogService.GetDirectoryFromUser(initialDirectory);

        // A null or blank result from the dialog service leaves Directory and FileName untouched.
        if (!string.IsNullOrWhiteSpace(directory?.FullName))
        {
            Directory = directory.FullName;

            // A file name the user has already entered is kept and only an empty one gets the
            // resource default, so OutputPath is non-empty after a successful browse.
            if (string.IsNullOrWhiteSpace(FileName))
            {
                FileName = Resources.OutputSelectionDialog_FileName_Default;
            }
        }
    }

    [RelayCommand]
    private void SaveDefaultFileName()
    {
        // Only the stem is stored: "render.mov" saves "render". A null FileName gives null here,
        // which is written as an empty string.
        var fileNoExtension = Path.GetFileNameWithoutExtension(FileName);

        // Skips the settings write when the stored name already matches.
        if (_Settings.CurrentValue.DefaultOutputFileName != fileNoExtension)
        {
            _Settings.Update(x => x.DefaultOutputFileName = fileNoExtension ?? string.Empty);
        }
    }

    #endregion Commands

    #region Properties and indexers

    public string? SessionOutputPathDefault { get { return _SessionOutputPathDefault; } }

    /// <summary>
    /// Recomputed on every read and empty unless both parts are non-blank. For example, Directory
    /// "C:\out" and FileName "clip.mp4" give "C:\out\clip.mp4".
    /// </summary>
    public string OutputPath { get { return !string.IsNullOrWhiteSpace(Directory) && !string.IsNullOrWhiteSpace(FileName) ? Path.Combine(Directory ?? string.Empty, FileName ?? string.Empty) : string.Empty; } }

    public DialogData? DialogData { get; set; }

    #endregion Properties and indexers
    [ObservableProperty]
    private bool _HasNodeInput;

    [ObservableProperty]
    private bool _AlignImages;

    [ObservableProperty]
    private bool _CanAlignImages;

    [ObservableProperty]
    private bool _CanSendOutputToFileList;

    [ObservableProperty]
    private bool _CanStitchTogether;

    [ObservableProperty]
    private bool _CanSelectQuality;

    [ObservableProperty]
    private int? _Compression;

    [ObservableProperty]
    private string? _Directory;

    [ObservableProperty]
    private string? _FileName;

    /// <summary>
    /// Kept as text so any typed input can bind. The validation attribute runs on each set and
    /// reports through the data-error interface, and the Display name labels the message.
    /// </summary>
    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Display(Name = nameof(Resources.OutputSelectionDialog_FrameRate_AddRemove_Text), ResourceType = typeof(Properties.Resources))]
    [NonPositiveNumericWarningValidation]
    private string? _FrameRate;

    [ObservableProperty]
    private int? _GopInterval;

    [ObservableProperty]
    private bool _H264ForceEvenSize;

    [ObservableProperty]
    private int? _H264Preset;

    [ObservableProperty]
    private bool _HasAudioSettings = true;

    [ObservableProperty]
    private bool _HasImageSettings;

    [ObservableProperty]
    private bool _HasVideoSettings = true;

    [ObservableProperty]
    private bool _IgnoreDeltaFrames;

    [ObservableProperty]
    [NotifyDataErrorInfo]
    [Display(Name = nameof(Resources.OutputSelectionDialog_FrameRate_ChangeSpeed__Text), ResourceType = typeof(Properties.Resources))]
    [NonPositiveNumericWarningValidation]
    private string? _InputFrameRate;

    [ObservableProperty]
    private bool _IsBestPerformance;

    [ObservableProperty]
    private bool _IsBestQuality;

    [ObservableProperty]
    private bool _IsLiteMode;

    [ObservableProperty]
    private bool _IsStandardNode;

    [ObservableProperty]
    private bool _IsStitchTogether;

    [ObservableProperty]
    private bool _MaintainGapDateTime;

    [ObservableProperty]
    private INPUT.Lib.NodeData.PixelFormat _PixelFormat;

    [ObservableProperty]
    private bool _QuickAlign;

    [ObservableProperty]
    private bool _SendOutputToFileListPane;

    [ObservableProperty]
    private INPUT.Lib.NodeData.TranscodeAudio? _TranscodeAudio;

    [ObservableProperty]
    private INPUT.Lib.NodeData.TranscodeVideo? _TranscodeVideo;

    #region Event Methods

    /// <summary>
    /// Runs before the new value is stored and copies it into the session default. The next Browse
    /// then opens in that folder, whether Directory was set by Browse or by binding.
    /// </summary>
    partial void OnDirectoryChanging(string? value) => _SessionOutputPathDefault = value;

    /// <summary>
    /// Setting either preset to true clears the other, while setting one to false leaves the other
    /// alone. Both may be false, but setting them through their properties cannot leave both true.
    /// </summary>
    partial void OnIsBestPerformanceChanged(bool value)
    {
        if (value)
        {
            IsBestQuality = false;
        }
    }

    partial void OnIsBestQualityChanged(bool value)
    {
        if (value)
        {
            IsBestPerformance = false;
        }
    }

    #endregion Event Methods

    #region Constructors and Finalizers

    public OutputSelectionViewModel(IDialogService dialogService, IFeatureToggle featureToggle,
                                    IWriteableOptions<WorkflowOptions> settings, IMessenger messenger, IDispatcher dispatcher)
        : base(messenger, dispatcher)
    {
        _DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

        // Checked for null but read only once, so IsLiteMode is fixed when the view model is
        // built.
        featureToggle = featureToggle ?? throw new ArgumentNullException(nameof(featureToggle));
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));

        IsLiteMode = featureToggle.IsFeatureEnabled(LicenseFeature.LiteMode);
        HasNodeInput = true;
    }

    #endregion Constructors and Finalizers
}

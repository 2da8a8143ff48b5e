/*
 * View model for a dialog that edits an output node's export settings. Assigning Node runs
 * OnNodeChanging, which copies the node's settings into the bindable properties and derives the
 * output folder and name, the input-based flags, gap validity and the allowed extensions.
 * OnAffirmative writes the edited values back to whichever node is still assigned, then defers to
 * the base class. Node must therefore be set before the dialog is confirmed, or nothing is written
 * back.
 */
using System.IO;
#nullable enable

using System.ComponentModel.DataAnnotations;

using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

using INPUT.ComponentModel.Validation;
using INPUT.Converters;
using INPUT.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Models;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Nodes;

using Microsoft.Extensions.Options;

namespace INPUT.ViewModels.Dialogs;

public partial class FileListExportSettingsViewModel : FileOutputViewModel
{
  #region Fields

  private readonly IOptionsMonitor<WorkflowOptions> _Settings;

  [ObservableProperty]
  [NotifyPropertyChangedFor(nameof(AreGapsValid))]
  private StandardOutputNode? _Node;

  [ObservableProperty]
  private bool _OnlyImageInputs;

  [ObservableProperty]
  private bool _ShowStitchTogether;

  [ObservableProperty]
  private bool _ShouldStitchTogether;

  [ObservableProperty]
  private bool _HoldGapFrames;

  [ObservableProperty]
  [NotifyDataErrorInfo]
  [Display(Name = "OutputSelectionDialog_FrameRate_ChangeSpeed__Text", ResourceType = typeof(Resources))]
  [NonPositiveNumericWarningValidation]
  private string? _FrameRate;

  [ObservableProperty]
  private bool _SendOutputsToFileList;

  [ObservableProperty]
  private bool _ShouldMaintainDateTime = true;

  #endregion

  #region Properties

  /// <summary>
  /// Set while Node is changing, before its change notification, so the notification raised for
  /// this property reports the new node's result.
  /// </summary>
  public bool AreGapsValid { get; private set; } = true;

  public DialogData DialogData { get; set; }

  private INodeExtensionService NodeExtensionService { get; }

  private ITimeZoneProvider TimeZoneProvider { get; }

  #endregion

  #region Constructors

  public FileListExportSettingsViewModel(
    IDialogService dialogService,
    IMessenger messenger,
    IFeatureToggle featureToggle,
    IOptionsMonitor<WorkflowOptions> settings,
    INodeExtensionService nodeExtensionService,
    ITimeZoneProvider timeZoneProvider,
    IDispatcher dispatcher,
    ILocalizer stringLocalizer)
    : base(
      dialogService,
      messenger,
      dispatcher,
      stringLocalizer,
      DialogData.AllFiles)
  {
    _Settings = settings
        ?? throw new ArgumentNullException(nameof(settings));

    Guard.IsNotNull(featureToggle);

    NodeExtensionService = nodeExtensionService
        ?? throw new ArgumentNullException(nameof(nodeExtensionService));

    TimeZoneProvider = timeZoneProvider
        ?? throw new ArgumentNullException(nameof(timeZoneProvider));

    HasInputNode = true;
  }

  #endregion

  #region Methods

  /// <summary>
  /// Splits a stored path into folder and extension-less name, e.g. "C:\out\clip.mp4" gives
  /// Directory "C:\out" and FileName "clip". A blank path falls back to the configured default name
  /// and save folder.
  /// </summary>
  private void InitializeOutputPath(IOutputNode value)
  {
    // add the output path from the current media
    string? output = value.OutputPath;

    if (string.IsNullOrWhiteSpace(output))
    {
      FileName = _Settings.CurrentValue.DefaultOutputFileName;

      // setup the location to output the files
      Directory = _Settings.CurrentValue.BestSaveDirectory();
    }
    else
    {
      FileName = Path.GetFileNameWithoutExtension(output);
      Directory = Path.GetDirectoryName(output);
    }
  }

  /// <summary>
  /// The generated partial method runs before the new value is stored, so anything read here must
  /// come from value, not Node. A null node leaves all fields as they were.
  /// </summary>
  partial void OnNodeChanging(StandardOutputNode? value)
  {
    if (value is null)
    {
      return;
    }

    // Stitching, gap and hold settings exist only on file-list nodes, so other nodes keep the
    // current values.
    if (value is FileListOutputNode item)
    {
      ShouldStitchTogether = item.StitchOutput;
      ShouldMaintainDateTime = item.MaintainGaps;
      HoldGapFrames = item.HoldGapFrames;
    }

    InitializeOutputPath(value);

    var inputs = value.GetInputNodes().ToList();

    // With no inputs, All returns true, so OnlyImageInputs is true and ShowStitchTogether is
    // false.
    OnlyImageInputs = inputs.All(static n => n.OutputTypes == NodeDataTypes.Image);
    ShowStitchTogether = inputs.Count > 1;
    SendOutputsToFileList = value.SendOutputToFileListPane;
    FrameRate = value.InputFrameRate;

    // Valid only when every computed gap is zero or positive; no inputs also counts as valid.
    AreGapsValid = inputs
        .Select(static x => x.GetData())
        .ToList()
        .CalculateGapTimes(TimeZoneProvider)
        .All(static x => x.TotalSeconds >= 0d);

    DialogData = InitializeDialogData(value);
  }

  private DialogData InitializeDialogData(StandardOutputNode value)
  {
    // handle file output selection
    var extensions = NodeExtensionService.GetExtensions([.. value.Inputs])
        ?? [];

    int count = extensions.Count;
    // With no known extensions, the standard codec's description is the only entry, if it is not
    // blank.
    if (count == 0)
    {
      var description = Lib.NodeData.OutputCodec.Standard.GetDescription();

      if (description is not null && !string.IsNullOrWhiteSpace(description))
      {
        extensions.Add(description);
      }
    }

    // Lower-casing means "MP4" and "mp4" are offered as the same filter text.
    return new DialogData(
        [.. extensions.Select(static x => x.ToLowerInvariant())]);
  }

  protected override void OnAffirmative()
  {
    if (Node is FileListOutputNode item)
    {
      item.StitchOutput = ShouldStitchTogether;
      item.MaintainGaps = ShouldMaintainDateTime;
      item.HoldGapFrames = HoldGapFrames;
    }

    if (Node is not null)
    {
      Node.SendOutputToFileListPane = SendOutputsToFileList;
      Node.InputFrameRate = FrameRate;
      // A blank folder or name clears the path. Otherwise the name is joined without an extension,
      // e.g. "C:\out" and "clip" give "C:\out\clip".
      Node.OutputPath = string.IsNullOrWhiteSpace(Directory)
        || string.IsNullOrWhiteSpace(FileName)
        ? string.Empty
        : Path.Combine(Directory, FileName);
    }

    base.OnAffirmative();
  }

  /// <summary>
  /// Returns Overwrite directly without looking at existing files.
  /// </summary>
  protected override Task<FileConflictStrategy?> CheckConflicts()
  {
    return Task.FromResult<FileConflictStrategy?>(FileConflictStrategy.Overwrite);
  }

  #endregion
}

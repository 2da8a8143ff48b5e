/*
 * View model behind a node's general settings tab. LoadFromNode copies a BaseInputNode's values,
 * read through GeneralNodeSettingsProvider, into observable properties that the view edits, and
 * ApplyToNode writes them back onto a node. FileDateTime and OffsetString are tied together
 * through OriginalDateTime, so editing either one recomputes the other. DisplayName goes through
 * the Metadata passed to LoadFromNode, and the offset can also be set from a calculator dialog.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Resources;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.ComponentModel.Validation;
using INPUT.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.MarkupExtensions;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Utilities;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.Views.Dialogs;

namespace INPUT.ViewModels.Dialogs.Settings;

public partial class GeneralNodeSettingsViewModel : ObservableValidator
{
    /// <summary>
    /// Has no backing field of its own: it forwards to CustomMetadata. Before LoadFromNode supplies
    /// metadata, the getter yields null and the setter drops the value.
    /// </summary>
    public string DisplayName
    {
        get => this.CustomMetadata?.GetDefaultDisplay();
        set
        {
            if (this.CustomMetadata is null)
            {
                return;
            }
            this.CustomMetadata.SetDefaultDisplay(value);
        }
    }

    internal Lib.NodeData.Metadata CustomMetadata { get; private set; }

    [ObservableProperty]
    public partial bool HasPlaybackSettings { get; set; } = true;

    [ObservableProperty]
    public partial bool HasFormatDateTime { get; set; }

    [ObservableProperty]
    public partial bool HasFrameRate { get; set; }

    [ObservableProperty]
    public partial DateTime? FileDateTime { get; set; }

    [ObservableProperty]
    public partial bool ShowTimeZoneAlert { get; set; }

    [ObservableProperty]
    public partial ForceInputCodec ForceInputCodec { get; set; }

    [ObservableProperty]
    public partial bool FilePathReadOnly { get; set; }

    [ObservableProperty]
    public partial string FilePath { get; set; }

    [ObservableProperty]
    public partial bool IsLiteMode { get; set; }

    public TimeZoneInfo TargetTimeZone => this.TimeZoneProvider.Current;

    private ITimeZoneProvider TimeZoneProvider { get; }

    [ObservableProperty]
    public partial string OffsetString { get; set; }

    [ObservableProperty]
    public partial bool HasContentWarning { get; set; }

    /// <summary>
    /// Kept as text so that input which is not a number can still be shown and reported through
    /// ObservableValidator's error notification. It becomes a double only in ApplyToNode.
    /// </summary>
    [ObservableProperty]
    [NotifyDataErrorInfo]
#pragma warning disable CA2255
    [Display(Name = nameof(Resources.Settings_BaseInputNode_FrameRate_Text), ResourceType = typeof(Resources))]
#pragma warning restore CA2255
    [NonPositiveNumericWarningValidation]
    public partial string InputFrameRate { get; set; }

    /// <summary>
    /// Refilled on each LoadFromNode with the formats the selector offers for that node.
    /// </summary>
    public ConcurrentCollection<NameValue> ForceInputCodecs { get; } = new ConcurrentCollection<NameValue>(null);

    [ObservableProperty]
    public partial BaseInputNode Node { get; set; }

    private ILocalizer StringLocalizer { get; }

    private IDialogService DialogService { get; }

    private IMessenger Messenger { get; }

    private IDispatcher Dispatcher { get; }

    private IFileFormatSelector FormatSelector { get; }

    /// <summary>
    /// Base for the offset arithmetic. While it is null, FileDateTime and OffsetString no longer
    /// update each other.
    /// </summary>
    private DateTime? OriginalDateTime { get; set; }

    public GeneralNodeSettingsViewModel(ITimeZoneProvider timeZoneProvider, ILocalizer localizer, IDialogService dialogService, IMessenger messenger, IDispatcher dispatcher, IFileFormatSelector formatSelector)
    {
        ArgumentNullException.ThrowIfNull(timeZoneProvider);
        ArgumentNullException.ThrowIfNull(localizer);
        ArgumentNullException.ThrowIfNull(dialogService);
        ArgumentNullException.ThrowIfNull(messenger);
        ArgumentNullException.ThrowIfNull(dispatcher);
        ArgumentNullException.ThrowIfNull(formatSelector);
        this.TimeZoneProvider = timeZoneProvider;
        this.StringLocalizer = localizer;
        this.DialogService = dialogService;
        this.Messenger = messenger;
        this.Dispatcher = dispatcher;
        this.FormatSelector = formatSelector;
    }

    /// <summary>
    /// The frame rate is parsed with the invariant culture, so "29.97" gives 29.97. Blank text
    /// clears it to null, and any other unparsable text leaves the node's current value. An offset
    /// that fails to parse is skipped. The file path goes only to FileInputNode and the date only
    /// to IHaveDateMetadata nodes.
    /// </summary>
    public void ApplyToNode(BaseInputNode node)
    {
        node.ForceInputCodec = this.ForceInputCodec;
        if (double.TryParse(this.InputFrameRate, CultureInfo.InvariantCulture, out var parsedFrameRate))
        {
            node.InputFrameRate = parsedFrameRate;
        }
        else if (string.IsNullOrWhiteSpace(this.InputFrameRate))
        {
            node.InputFrameRate = null;
        }
        if (node is IHaveDateMetadata nodeWithDateProperty)
        {
            nodeWithDateProperty.FileDateTime = this.FileDateTime;
        }
        if (this.OffsetString is not null && TimeSpanMixins.TryParseExactDayHourMonthSecondsMilliseconds(this.OffsetString, out var offsetTime))
        {
            node.OffsetTime = offsetTime;
        }
        if (node is FileInputNode fileInputNode)
        {
            fileInputNode.FilePath = this.FilePath;
        }
        node.NodeMetadata.SetNodeHasContentWarning(this.HasContentWarning);
    }

    /// <summary>
    /// CustomMetadata changes outside this view model, so DisplayName has to be raised by hand to
    /// refresh bindings.
    /// </summary>
    /// <summary>
    /// Fills the tab from the node (the reverse of ApplyToNode); the custom metadata is the one the
    /// custom tab edits, so DisplayName reads and writes it.
    /// </summary>
    public void LoadFromNode(BaseInputNode node, bool isLiteMode, Lib.NodeData.Metadata customMetadata)
    {
        var settings = new GeneralNodeSettingsProvider(node, this.TimeZoneProvider, this.StringLocalizer);
        this.Node = node;
        this.IsLiteMode = isLiteMode;
        this.CustomMetadata = customMetadata;
        // Set before FileDateTime and OffsetString so that their change handlers use this node's
        // original date. Assigning FileDateTime recomputes OffsetString; the provider's offset
        // then overwrites it, and that recomputes FileDateTime.
        this.OriginalDateTime = settings.OriginalDateTime;
        this.HasPlaybackSettings = settings.HasPlaybackSettings;
        this.HasFormatDateTime = settings.HasFormatDateTime;
        this.HasFrameRate = settings.HasFrameRate;
        this.HasContentWarning = settings.HasContentWarning;
        this.ShowTimeZoneAlert = settings.ShowTimeZoneAlert;
        this.FilePath = settings.FilePath;
        this.FilePathReadOnly = node is not FileInputNode;
        // The list is filled before ForceInputCodec is assigned, so it already holds this node's
        // options when the selection changes.
        this.ForceInputCodecs.Clear();
        this.ForceInputCodecs.AddRange(this.FormatSelector.GetFormats(node));
        this.ForceInputCodec = settings.ForceInputCodec;
        this.InputFrameRate = settings.InputFrameRate?.ToString(CultureInfo.InvariantCulture);
        this.FileDateTime = settings.FileDateTime;
        this.OffsetString = settings.OffsetString;
        // DisplayName raises no notification when CustomMetadata is replaced, so it is raised
        // here.
        OnPropertyChanged(nameof(DisplayName));
    }

    internal void CustomMetadataUpdated()
    {
        OnPropertyChanged(nameof(DisplayName));
    }

    /// <summary>
    /// Example: an original of 10:00:00 and a new value of 10:00:05 give a five-second offset
    /// string. That assignment calls OnOffsetStringChanged, which sets FileDateTime to the same
    /// value again. The generated setter ignores equal values, which ends the loop.
    /// </summary>
    partial void OnFileDateTimeChanged(DateTime? value)
    {
        if (value.HasValue
            && OriginalDateTime is DateTime originalDateTime)
        {
            var nowDateTime = value.GetValueOrDefault();
            OffsetString = TimeSpanMixins.ToDayHourMonthSecondsMillisecondsString(nowDateTime - originalDateTime);
        }
    }

    /// <summary>
    /// Text that does not parse, such as a half-typed offset, leaves FileDateTime unchanged.
    /// Without an OriginalDateTime, a valid offset is kept but not applied to the date.
    /// </summary>
    partial void OnOffsetStringChanged(string value)
    {
        if (value is not null)
        {
            if ((value is not null)
                && TimeSpanMixins.TryParseExactDayHourMonthSecondsMilliseconds(value, out var parsedValue))
            {
                if (OriginalDateTime is DateTime originalDateTime)
                {
                    FileDateTime = originalDateTime + parsedValue;
                }
            }
        }
    }

    /// <summary>
    /// The generated command opens the calculator seeded with the current offset, or an empty
    /// string when there is none. The result is copied back only when ShowDialog returns true.
    /// Because of ConfigureAwait(false), that assignment, and the FileDateTime update it triggers,
    /// may run away from the calling context.
    /// </summary>
    [RelayCommand]
    private async Task OnShowDateTimeOffsetCalculatorDialog()
    {
        var settings = new DateTimeOffsetCalculatorViewModel(this.StringLocalizer, this.Messenger, this.Dispatcher);
        var viewModel = new DateTimeOffsetCalculatorDialogViewModel(settings, this.Messenger, this.Dispatcher)
        {
            Result = this.OffsetString ?? string.Empty
        };
        if (await this.DialogService.ShowDialog<ResultDialog<string>>(viewModel).ConfigureAwait(false))
        {
            this.OffsetString = viewModel.Result;
        }
    }
}

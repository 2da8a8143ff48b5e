/*
 * Abstract base view model for pipeline input nodes. It keeps node state (expansion, activity,
 * progress, frame rate, forced codec) as observable properties, and stores the name and time
 * offset inside a Metadata object. UI actions become messenger messages. Metadata updates reach
 * the node through OnMetadataUpdated, subscribed in the constructor. Opening settings selects the
 * node, loads its data, records a page view and shows a dialog; only when the dialog returns true
 * is NodeSettingsUpdated sent. Subclasses supply OutputTypes and CreateData, and may override data
 * loading and the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Execution;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Messages;
using INPUT.Models;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Dialogs.Settings;
using INPUT.ViewModels.Workflows;
using Norderio.Partner.Api.Client.Transcription.Model;
using Newtonsoft.Json;
using INPUT.Lib.Services;
using IMetadataService = INPUT.Execution.IMetadataService;

namespace INPUT.ViewModels.Nodes;

/// <summary>
/// Base class for all input nodes within the pipeline.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract partial class BaseInputNode : ObservableObject,
    IInputNode, IHaveOutputNodes, IHaveOutputType, IHandleStateChanges, IHavePreviewImage
{
    /// <summary>
    /// Serialized as "ForceInputCodec". Changing it through the property also clears PreviewImage.
    /// </summary>
    [JsonProperty(PropertyName = "ForceInputCodec")]
    private ForceInputCodec _ForceInputCodec;


    /// NodeMetadata holds important information that should be passed between nodes as well as to their own settings
    /// and wizards. Base input nodes hold the things that are required by everything.
    private readonly Metadata _Metadata = new();
    /// <summary>
    /// A new instance gets a fresh Guid, which deserialization can overwrite through the public
    /// setter.
    /// </summary>
    [JsonProperty(PropertyName = "ID")]
    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>
    /// Falls back to the shared weak-reference messenger.
    /// </summary>
    protected BaseInputNode() : this(WeakReferenceMessenger.Default) { }

    protected BaseInputNode(IMessenger messenger)
    {
        Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        // The Metadata instance is readonly and the NodeMetadata setter copies into it, so this
        // subscription stays attached after NodeMetadata is assigned.
        NodeMetadata.Updated += OnMetadataUpdated;
    }

    private bool _IsActive;
    [JsonProperty(PropertyName = "IsItemExpanded")]
    private bool _IsItemExpanded;
    private int _Progress;

    private InputNodeState _State;

    public bool IsItemExpanded
    {
        get => _IsItemExpanded;
        set
        {
            // Only an actual change calls OnExpanded, so assigning the current value sends no
            // NodeExpandedMessage.
            if (SetProperty(ref _IsItemExpanded, value))
                OnExpanded(value);
        }
    }

    public InputNodeState State { get => _State; set => SetProperty(ref _State, value); }

    [JsonProperty(PropertyName = "InputFrameRate")]
    private double? _InputFrameRate;

    public virtual double? InputFrameRate
    {
        get => _InputFrameRate;
        // Zero or negative rates are stored as null, while a null rate stays null. For example, 0
        // or -25 become null and 29.97 is kept.
        set => SetProperty(ref _InputFrameRate, value is <= 0 ? null : value);
    }

    /// <summary>
    /// Applies a specific offset time to the base.
    /// </summary>
    [JsonIgnore]
    public TimeSpan OffsetTime
    {
        // Reads the offset from metadata and returns zero when none is stored.
        get => NodeMetadata.GetDateTimeOffset() ?? TimeSpan.Zero;
        // Compares the current metadata offset with the new value; only if they differ does it
        // write through the callback and raise the change notification.
        set => SetProperty(NodeMetadata.GetDateTimeOffset(), value, v => NodeMetadata.SetDateTimeOffset(v!));
    }

    public virtual ForceInputCodec ForceInputCodec
    {
        get => _ForceInputCodec;
        set
        {
            // Clears the preview only when the codec really changes. No property-change
            // notification is raised here.
            if (_ForceInputCodec != value)
                PreviewImage = null;

            _ForceInputCodec = value;
        }
    }

    [JsonProperty(nameof(NodeMetadata))]
    public Metadata NodeMetadata { get => _Metadata; set => _Metadata.ReplaceWith(value); }

    [JsonProperty(PropertyName = "Name")]
    public virtual string Name
    {
        // The name lives in metadata, and a missing name reads as an empty string.
        get => NodeMetadata.GetDefaultDisplay() ?? "";
        set => NodeMetadata.SetDefaultDisplay(value);
    }

    /// <summary>
    /// Where the node stands, by which the file list orders it: its name; a file node's file path.
    /// </summary>
    public virtual string? Path => Name;

    /// <summary>
    /// The media files the node reads: a file's own, a stream's file's, a marker's source.
    /// </summary>
    public List<INPUT.Lib.Models.VideoFileInfo> Files => this switch
    {
        IHaveVideoFileInfo { FileInfo: { } info } => [info],
        StreamInputNode { FileNode.FileInfo: { } streamInfo } => [streamInfo],
        MarkerInputNode { SourceFile: { } source } => [source],
        _ => [],
    };

    public IList<INode> Outputs { get; set; }

    public virtual bool IsActive
    {
        get => _IsActive;
        set => SetProperty(ref _IsActive, value);
    }

    public virtual int Progress
    {
        get => _Progress;
        set => SetProperty(ref _Progress, value);
    }

    /// <summary>
    /// Applies the three values in order, and each raises its own notification when it changes.
    /// </summary>
    public void StateChanged(bool isActive, int progress, InputNodeState state)
    {
        IsActive = isActive;
        Progress = progress;
        State = state;
    }

    public abstract NodeDataTypes OutputTypes { get; }
    public string PreviewImage { get; set; }

    public virtual bool SupportsDiagram => true;

    protected IMessenger Messenger { get; }

    /// <summary>
    /// Basic flag, do we have timezone offset time?
    /// </summary>
    public bool HasFormatDateTime { get; set; } = false;

    [JsonProperty(PropertyName = "Transcript")]
    public NorderioTranscript Transcript { get; set; }

    [JsonProperty(PropertyName = "Eforms")]
    public List<NorderioEform> EForms { get; set; }


    public INodeData GetData() => CreateData();

    protected abstract INodeData CreateData();

    protected virtual void OnMetadataUpdated(object sender, ReadOnlyMemory<string> e)
    {
        // Every metadata update refreshes Name. The transcription URL, file UUID and encryption
        // password keys additionally refresh Transcript and HasFormatDateTime.
        OnPropertyChanged(nameof(Name));

        if (e.Span.Contains("transcription-url") || e.Span.Contains(MetadataNames.fileUUID)
            || e.Span.Contains(MetadataNames.ParameterEncryptionPassword))
        {
            OnPropertyChanged(nameof(Transcript));
            OnPropertyChanged(nameof(Transcript));
            OnPropertyChanged(nameof(HasFormatDateTime));
        }
    }

    /// <summary>
    /// Tells listeners when this node is expanded or collapsed.
    /// </summary>
    protected virtual void OnExpanded(bool isExpanded) =>
        Messenger.Send(new NodeExpandedMessage(this, isExpanded));

    /// <summary>
    /// The default loads nothing and completes at once.
    /// </summary>
    public virtual Task LoadNodeData(IFileLoader fileLoader, IMetadataService metadataService) => Task.CompletedTask;

    [RelayCommand]
    private void Remove() => Messenger.Send(new RemoveNodeMessage(this));

    [RelayCommand]
    protected virtual async Task OnShowSettings(NodeSettingsTab selected)
    {
        // Selects the node before any loading or dialog work begins.
        Messenger.Send(new SelectNodesMessage(this));

        Locator.GetRequiredServices(out IDialogService dialogService, out IMetadataService metadataService,
            out IFileLoader fileLoader, out ITelemetry telemetry);

        // With ConfigureAwait(false), the remaining steps may continue off the original context.
        await LoadNodeData(fileLoader, metadataService).ConfigureAwait(false);

        telemetry.TrackPageView(Name);

        DialogViewModel dialog = GetDialogViewModel(selected);
        if (await dialogService.ShowDialog(dialog).ConfigureAwait(false))
        {
            NodeSettingsUpdated settingsUpdated = new(this);
            // The same message object goes first to listeners on this node's channel, then to the
            // default channel.
            Messenger.Send(settingsUpdated, new NodeSettingsUpdated.Channel { Node = this });
            Messenger.Send(settingsUpdated);
        }
    }

    protected virtual DialogViewModel GetDialogViewModel(NodeSettingsTab selected)
    {
        // Resolves the settings view model, binds it to this node and sets the tab to open.
        InputNodeSettingsViewModel viewModel = Locator.GetRequiredService<InputNodeSettingsViewModel>();
        viewModel.Node = this;
        viewModel.Selected = selected;
        return viewModel;
    }

    /// <summary>
    /// For example, a StreamInputNode named "Cam 1" gives "StreamInputNode: Cam 1".
    /// </summary>
    public override string ToString() => $"{GetType().Name}: {Name}";
}

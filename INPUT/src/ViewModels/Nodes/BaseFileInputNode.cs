/*
 * Abstract base for input nodes tied to a file: it keeps the file path and other serialized
 * properties. The date and identifier properties have no backing fields. They read from and write
 * to NodeMetadata, and raise change notification only when the value differs. The metadata load
 * status is pushed in from outside through IUpdateSource. LoadNodeData runs the base loading
 * first, then asks the file loader to load this node's data only while that status is still
 * pending.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using INPUT.Lib.Services;

namespace INPUT.ViewModels.Nodes;

using Properties;
using IMetadataService = INPUT.Execution.IMetadataService;
using CommunityToolkit.Mvvm.Messaging;

/// <summary>
/// Base <see cref="INodeViewModel"/> for nodes that based on files.
/// </summary>
public abstract partial class BaseFileInputNode : BaseInputNode, IUpdateSource<MetadataLoadStatus>, IHaveDateMetadata, IHaveFormatNotes, IHaveIsUtcDateTime
{
    /// <summary>
    /// The generated MetadataLoadStatus property also raises a change for SupportsDiagram whenever
    /// the status changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SupportsDiagram))]
    MetadataLoadStatus _MetadataLoadStatus;

    protected BaseFileInputNode() { }

    /// <summary>
    /// A null messenger falls back to WeakReferenceMessenger.Default.
    /// </summary>
    protected BaseFileInputNode(IMessenger? messenger) : base(messenger ?? WeakReferenceMessenger.Default) { }

    public string? PreviousGroupId { get; set; }

    /// <summary>
    /// Returns false when NodeMetadata is null. It is written to JSON, but because it has no
    /// setter, a stored value is not read back.
    /// </summary>
    [JsonProperty(PropertyName = nameof(HasContentWarning))]
    public bool HasContentWarning => NodeMetadata is not {} data
        ? false
        : data.GetNodeHasContentWarning();

    public bool ContentWarningAcknowledged { get; set; }

    /// <summary>
    /// File path of the file associated with the node.
    /// </summary>
    [JsonProperty(PropertyName = nameof(FilePath))]
    public virtual string? FilePath
    {
        get => _FilePath;
        set
        {
            // The side effects run only when the path actually changes. A blank Name becomes the
            // file name, so "C:\clips\a.wav" gives "a.wav", and a Minimal node becomes Disabled.
            if (SetProperty(ref _FilePath, value))
            {
                if (string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(value))
                {
                    Name = System.IO.Path.GetFileName(value!);
                }
                if (State is InputNodeState.Minimal)
                {
                    State = InputNodeState.Disabled;
                }
            }
        }
    }
    private string? _FilePath;

    public override string? Path => FilePath;

    /// <summary>
    /// Last known original date and time for a file.
    /// </summary>
    [JsonIgnore]
    public DateTime? OriginalDateTime
    {
        get => NodeMetadata.GetOriginalDateTime();
        // SetProperty compares the current metadata value with the new one. Only if they differ
        // does it store the value through the callback and raise PropertyChanged for
        // OriginalDateTime.
        set => this.SetProperty(NodeMetadata.GetOriginalDateTime(), value,
            v => NodeMetadata.SetOriginalDateTime(v));
    }

    /// <summary>
    /// Last known file date and time for a file.
    /// </summary>
    [JsonIgnore]
    public DateTime? FileDateTime
    {
        get => NodeMetadata.GetFileDateTime();
        set => this.SetProperty(NodeMetadata.GetFileDateTime(), value,
            v => NodeMetadata.SetFileDateTime(v));
    }

    [JsonIgnore]
    public Guid? AgencyId
    {
        get => NodeMetadata.Get<Guid?>(nameof(AgencyId));
        // The identifiers use the same pattern, stored in metadata under the property's own name
        // as key.
        set => this.SetProperty(AgencyId, value,
            v => NodeMetadata.Set(nameof(AgencyId), v));
    }

    [JsonIgnore]
    public Guid? EvidenceId
    {
        get => NodeMetadata.Get<Guid?>(nameof(EvidenceId));
        set => this.SetProperty(EvidenceId, value,
            v => NodeMetadata.Set(nameof(EvidenceId), v));

    }
    
    [JsonIgnore]
    public Guid? EvidenceFileId
    {
        get => NodeMetadata.Get<Guid?>(nameof(EvidenceFileId));
        set => this.SetProperty(EvidenceFileId, value,
            v => NodeMetadata.Set(nameof(EvidenceFileId), v));
    }

    [JsonIgnore]
    public string? FormatNotes { get; set; }

    [JsonProperty(nameof(OriginalFilePath))]
    public string? OriginalFilePath { get; set; }

    [JsonProperty(nameof(NodeVersion))]
    public int NodeVersion { get; set; }

    /// <summary>
    /// Replace makes deserialization assign a freshly created object instead of filling an existing
    /// one.
    /// </summary>
    [JsonProperty(PropertyName = nameof(AggregateInfo), ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public AggregateMediaInfo? AggregateInfo { get; init; }

    [JsonIgnore]
    public bool IsUtcDateTime { get; set; }

    /// <summary>
    /// Goes through the generated property, so an outside status update raises notifications for
    /// both properties.
    /// </summary>
    void IUpdateSource<MetadataLoadStatus>.UpdateValue(MetadataLoadStatus value) => this.MetadataLoadStatus = value;

    /// <inheritdoc />
    public override async Task LoadNodeData(IFileLoader fileLoader, IMetadataService metadataService)
    {
        await base.LoadNodeData(fileLoader, metadataService);

        // Any other status skips loading. The loader receives a one-element collection holding
        // this node's data.
        if (this.MetadataLoadStatus is MetadataLoadStatus.Pending)
        {
            await fileLoader.LoadNodeData(
                [
                    this.GetData()
                ]);
        }
    }
}

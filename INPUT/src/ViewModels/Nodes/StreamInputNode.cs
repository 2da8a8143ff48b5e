/*
 * View-model node for one stream of a media file, tied to the FileInputNode it came from. Codec
 * forcing, frame-rate fallback, output types and source path are read through that parent. Name,
 * start location and dates live in NodeMetadata and are read and written through it. The node also
 * holds generated child nodes and a GPS index built from a parse result. Its data wraps the
 * parent's data when that data is FileInputNodeData. When the parent has exactly one stream,
 * changes to the offset and the file date are copied up to the parent.
 */
using System.Runtime.CompilerServices;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Collections;
using INPUT.Common.Utilities;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Gps;
using INPUT.Properties;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public partial class StreamInputNode : BaseInputNode, INamedStream, IHaveDateMetadata, IHaveChildNodes
{
    /// <summary>
    /// Backing field for Stream. The setter assigns it only when the reference differs and raises
    /// no change notification.
    /// </summary>
    private Stream _Stream;

    string INamedStream.RecordingName => Stream.RecordingName;
    string INamedStream.Name
    {
        get
        {
            // The interface name prefers the metadata's default display and falls back to the
            // stream's own name. The public Name property below falls back to an empty string
            // instead.
            string @default = NodeMetadata.GetDefaultDisplay();
            if (@default == null)
            {
                @default = Stream.Name;
            }

            return @default;
        }
    }

    [JsonProperty(PropertyName = "Name")]
    [Localization.Localization(LocalizationKey.Settings_InputNode_Name_Text)]
    public override string Name
    {
        get
        {
            string defaultDisplay = NodeMetadata.GetDefaultDisplay();
            if (defaultDisplay == null)
            {
                defaultDisplay = "";
            }

            return defaultDisplay;
        }
    }

    [JsonIgnore]
    public SortableStream SortableName => new SortableStream(this);

    [JsonIgnore]
    public override ForceInputCodec ForceInputCodec => FileNode.ForceInputCodec;

    /// <summary>
    /// The generated children are exposed through the interface as a plain INode sequence.
    /// </summary>
    System.Collections.Generic.IEnumerable<INode> IHaveChildNodes.Children => GeneratedChildren;

    [JsonProperty(PropertyName = "GeneratedChildren")]
    public virtual ConcurrentCollection<BaseInputNode> GeneratedChildren { get; }

    [JsonIgnore]
    public override NodeDataTypes OutputTypes
        => Stream.GetNodeDataType(FileNode.Metadata?.Format?.FormatName);

    [JsonProperty(PropertyName = "Stream")]
    public Stream Stream
    {
        get => _Stream;
        set
        {
            if (_Stream != value)
            {
                _Stream = value;
            }
        }
    }

    [JsonProperty(PropertyName = "FileNode")]
    public FileInputNode FileNode { get; init; }

    /// <summary>
    /// The path of the media file the stream is read from.
    /// </summary>
    public string? SourceFilePath => FileNode.FileInfo?.SourceFilePath ?? FileNode.FilePath;

    /// <summary>
    /// The GPS index of the stream; the file's is copied in once its frames are loaded.
    /// </summary>
    [JsonIgnore]
    public IGpsIndex? GpsIndex { get; set; }

    [JsonIgnore]
    public override double? InputFrameRate
    {
        get
        {
            // The node's own frame rate wins. When it has none, the parent file's rate is used.
            // The setter writes only the node's own value.
            double? result = base.InputFrameRate;
            double? num = result;
            if (!num.HasValue)
            {
                return FileNode.InputFrameRate;
            }

            return num;
        }
        set => base.InputFrameRate = value;
    }

    [JsonIgnore]
    public GpsLocation? StartLocation
    {
        get
        {
            return NodeMetadata.GetLocationLatLong();
        }
        set
        {
            (GpsLocation? oldValue, GpsLocation? newValue) = (NodeMetadata.GetLocationLatLong(), value);
            // The value is stored in NodeMetadata through the callback, not in a field, so the
            // getter always reads it back from the metadata.
            SetProperty(oldValue, newValue, delegate (GpsLocation? v)
            {
                NodeMetadata.SetLocationLatLong(v);
            }, "StartLocation");
        }
    }

    [JsonIgnore]
    public DateTime? OriginalDateTime
    {
        get
        {
            return NodeMetadata.GetOriginalDateTime();
        }
        set
        {
            (DateTime? oldValue, DateTime? newValue) = (NodeMetadata.GetOriginalDateTime(), value);
            SetProperty(oldValue, newValue, delegate (DateTime? v)
            {
                NodeMetadata.SetOriginalDateTime(v);
            }, "OriginalDateTime");
        }
    }

    [JsonIgnore]
    public DateTime? FileDateTime
    {
        get
        {
            // File dates are read and written with a null argument both here and in the setter.
            return NodeMetadata.GetFileDateTime(null);
        }
        set
        {
            (DateTime? oldValue, DateTime? newValue) = (NodeMetadata.GetFileDateTime(null), value);
            SetProperty(oldValue, newValue, delegate (DateTime? v)
            {
                NodeMetadata.SetFileDateTime(v, null);
            }, "FileDateTime");
        }
    }

    /// <summary>
    /// Without a messenger, the shared WeakReferenceMessenger.Default is used.
    /// </summary>
    protected StreamInputNode(IMessenger? messenger) : base(messenger ?? WeakReferenceMessenger.Default) { }

    public StreamInputNode(Stream stream, FileInputNode parent, IMessenger? messenger = null)
        : this(messenger)
    {
        _Stream = stream ?? throw new ArgumentNullException("stream");
        FileNode = parent ?? throw new ArgumentNullException("FileNode cannot be null");
        // The new stream takes the unique-timestamps flag from its parent file at creation.
        NodeMetadata.SetNodeHasUniqueTimestamps(parent.NodeMetadata.GetNodeHasUniqueTimestamps());
    }

    /// <summary>
    /// The deserializer uses this parameterless constructor; Stream and FileNode are then filled
    /// from their JSON properties.
    /// </summary>
    [JsonConstructor]
    [Description("We need a DVC because Newtonsoft doesn't address their GitHub issues around reference loop handling")]
    protected StreamInputNode()
        : this(null)
    {
    }

    /// <summary>
    /// Takes the GPS of the parse result the file was converted with: the stream's GPS index and,
    /// when its GPS segment has one, its start location.
    /// </summary>
    public ValueTask ApplySm01ParseResult(CalreroParseResult parseResult)
    {
        // The index is built over all streams in the parent's metadata, or over this stream alone
        // when the parent has no metadata or stream list.
        var gpsIndex = new CalreroParseResultGpsIndex(parseResult, FileNode.Metadata?.Streams ?? [Stream]);
        GpsIndex = gpsIndex;

        // The start location is replaced only when the index finds one for this stream; otherwise
        // the existing location stays.
        if (gpsIndex.GetStartLocation(Stream) is { } startLocation)
            StartLocation = startLocation;

        // All work is synchronous, so a completed task is returned.
        return ValueTask.CompletedTask;
    }

    protected override INodeData CreateData()
    {
        // Parent FileInputNodeData is wrapped into stream data, and any other non-null data is
        // returned unchanged. A null result matches no arm, and the switch throws
        // SwitchExpressionException.
        INodeData nodeData = FileNode.GetData();
        return nodeData switch
        {
            FileInputNodeData nodeData2 => GetData(nodeData2),
            not null => nodeData,
        };
    }

    public INodeData GetData(FileInputNodeData nodeData)
    {
        // The parent's file data travels inside the stream data together with this node's
        // metadata, state and preview image.
        return new StreamInputNodeData(this, Name, ForceInputCodec, InputFrameRate, OutputTypes, NodeMetadata, nodeData, Stream, State, PreviewImage);
    }

    protected override void OnMetadataUpdated(object sender, ReadOnlyMemory<string> keys)
    {
        base.OnMetadataUpdated(sender, keys);
        // SortableName is built from metadata, so each metadata update also signals that it
        // changed.
        OnPropertyChanged("SortableName");
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        FileInputNode parent = FileNode;
        // A node created by the deserializer can raise notifications before FileNode is assigned,
        // so a null parent ends the mirroring here.
        if (parent == null)
            return;

        IList<StreamInputNode>? streams = parent.Streams;

        // Copying only happens for single-stream files, where this stream's values stand for the
        // whole file.
        if (streams == null || streams.Count != 1)
            return;

        string propertyName = e.PropertyName;
        // A change to AssociatedTimestampStreamsOffset copies this node's OffsetTime to the
        // parent. A change to FileDateTime copies the file date.
        if (propertyName == "AssociatedTimestampStreamsOffset")
        {
            parent.OffsetTime = OffsetTime;
        }
        else if (propertyName == "FileDateTime")
        {
            parent.FileDateTime = FileDateTime;
        }
    }
}

/*
 * Wraps a media file as an input node and turns its probed file info into child stream nodes,
 * keeping their timing metadata in step with the node. Assigning FileInfo runs LoadFromFileInfo,
 * which may adopt the codec the metadata was loaded with and rebuilds the stream list through
 * LoadStreams, reusing matching stream nodes and naming new ones. Changing ForceInputCodec clears
 * file info, streams and date metadata, and for codecs other than Transcoded or Remux sends a
 * reload message carrying fresh node data. Date and offset changes flow down to the streams
 * through the OnPropertyChanged override. CreateData builds either remote node data or file node
 * data that includes each stream's data.
 */
#region

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Collections;
using INPUT.Execution;
using INPUT.Lib;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Gps;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Services.FileMetadata;
using INPUT.Lib.Utilities;
using INPUT.Services;
using INPUT.Utilities;
using Newtonsoft.Json;
using System.Globalization;
using INPUT.Localization;
using Stream = INPUT.Lib.Models.Stream;
using INPUT.Lib.Services;
using IMetadataService = INPUT.Execution.IMetadataService;

#endregion

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public partial class FileInputNode : BaseFileInputNode, ISupportPreProcessing, IHaveChildNodes, IInputNode,
    IHaveOutputNodes, IHaveOutputType, INode, IUpdateFileInfo, IHaveVideoFileInfo, IHaveStreamData,
    IUpdateSource<NodeDataTypes>, IUpdateSource<int>, IHavePreProcessedState, IHaveAutoDetectedCodec,
    IUpdateSource<ContentType>
{
    protected Properties.ILocalizer StringLocalizer { get; }
    protected IPreProcessFileService PreProcessFileService { get; }
    /// <summary>
    /// Each of these services comes from the constructor argument when one is given, otherwise from
    /// Locator.
    /// </summary>
    private readonly IFileMetadataService _FileMetadataService;

    /// <summary>
    /// Where the clip came from, when the node was built from a remote source.
    /// </summary>
    public ClipSourceType? Source => NodeMetadata.Get<ClipSourceType?>(nameof(Source));

    #region Protected Fields

    /// <summary>
    /// Serialized under the name Streams; the class uses opt-in serialization, so only members
    /// marked this way are written.
    /// </summary>
    [JsonProperty(PropertyName = nameof(Streams))]
    protected IList<StreamInputNode> _Streams = [];

    private VideoFileInfo? _FileInfo;

    [ObservableProperty] private PreProcessedState _PreProcessedState;

    /// <summary>
    /// OutputTypes uses this only when the file metadata has no streams; it is set by
    /// SetFallbackOutputType or IUpdateSource&lt;NodeDataTypes&gt;.UpdateValue.
    /// </summary>
    private NodeDataTypes? _FallbackOutputType;

    /// <summary>
    /// IsRemoteNode reads DownloadStatus, so a change here also raises IsRemoteNode;
    /// OnDownloadStatusChanged adjusts Progress on each change.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsRemoteNode))]
    [property: JsonIgnore]
    private RemoteNodeDownloadStatuses _DownloadStatus;

    [ObservableProperty]
    [property: JsonIgnore]
    private ExifData? _ExifData;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SupportsDiagram))]
    private ContentType _ContentType;
    
    #endregion

    #region Properties

    /// <summary>
    /// Has no setter, so Json.NET fills the existing collection instead of replacing it.
    /// </summary>
    [JsonProperty(PropertyName = nameof(MarkedSections))]
    public IList<MarkedSection> MarkedSections { get; } = new ConcurrentCollection<MarkedSection>(null);

    public virtual IList<StreamInputNode> Streams
    {
        get => _Streams;
        private set
        {
            // Only a new list reference gets past this check: streams with no frame rate of their
            // own then inherit the node's InputFrameRate, and OutputTypes is re-raised because it
            // depends on the streams.
            if (SetProperty(ref _Streams, value))
            {
                if (InputFrameRate is not null)
                {
                    _Streams.ForEach(stream =>
                    {
                        if (stream.InputFrameRate is null)
                        {
                            stream.InputFrameRate = InputFrameRate;
                        }
                    });
                }

                OnPropertyChanged(nameof(OutputTypes));
            }
        }
    }

    /// <summary>
    /// With no probed streams (null or empty) and a fallback set, the fallback is returned;
    /// otherwise each stream's type, resolved with the container's format name, is ORed together,
    /// so one video and one audio stream give both flags; no FileInfo and no fallback gives None.
    /// </summary>
    public override NodeDataTypes OutputTypes =>
        FileInfo?.Metadata.Streams?.Any() is not true && _FallbackOutputType != null
            ? _FallbackOutputType.Value
            : FileInfo?.Metadata.Streams?.Aggregate(NodeDataTypes.None, (cur, stream) => cur |
                                                 stream.GetNodeDataType(
                                                     FileInfo?.Metadata.Format?.FormatName)) ??
              NodeDataTypes.None;

    [JsonProperty(PropertyName = nameof(PreProcessConvertedFileName))]
    public string? PreProcessConvertedFileName { get; set; }

    /// <summary>
    /// Stores the fallback and raises OutputTypes so bindings pick it up even when FileInfo is
    /// unchanged.
    /// </summary>
    public void SetFallbackOutputType(NodeDataTypes fallbackTypes)
    {
        _FallbackOutputType = fallbackTypes;
        OnPropertyChanged(nameof(OutputTypes));
    }

    public override ForceInputCodec ForceInputCodec
    {
        get => base.ForceInputCodec;
        set
        {
            // The old value is captured before assignment so the reset below runs only on a real
            // change.
            var originalCodec = base.ForceInputCodec;
            base.ForceInputCodec = value;

            if (value != originalCodec)
            {
                // Clearing FileInfo goes through its setter, which raises Metadata, Index and
                // GpsIndex; existing streams are not touched by that path, hence the explicit
                // Clear below.
                FileInfo = null;

                MetadataLoadStatus = MetadataLoadStatus.Pending;
                State = InputNodeState.BeingInterrogated;

                // Cleared in place rather than through the Streams setter, so no frame-rate copy
                // or OutputTypes notification happens here.
                Streams.Clear();

                NodeMetadata.ClearDateTime();

                // A reload is requested only for codecs other than Transcoded or Remux, and only
                // when the node's data is file data.
                if (base.ForceInputCodec is not (ForceInputCodec.Transcoded or ForceInputCodec.Remux)
                    && GetData() is FileInputNodeData data)
                {
                    Messenger.Send(new ReloadMetadataMessage(data));
                }
            }
        }
    }

    public virtual string? Description { get; set; }

    /// <summary>
    /// All on an empty list would return true, so a node with no streams is reported as not
    /// subtitle-only.
    /// </summary>
    public bool IsOnlySubtitles
    {
        get
        {
            if (Streams.Count > 0)
            {
                return Streams.All(x =>
                    x.Stream.Types == StreamTypes.Subtitle);
            }

            return false;
        }
    }

    public FfmpegMetadata? Metadata => FileInfo?.Metadata;

    public IIndex? Index => FileInfo?.Index;

    public IGpsIndex? GpsIndex => FileInfo?.GpsIndex;

    public VideoFileInfo? FileInfo
    {
        get => _FileInfo;
        set
        {
            // The reload and the derived-property notifications run only when a different instance
            // is assigned.
            if (SetProperty(ref _FileInfo, value))
            {
                LoadFromFileInfo(value);

                OnPropertyChanged(nameof(Metadata));
                OnPropertyChanged(nameof(Index));
                OnPropertyChanged(nameof(GpsIndex));
            }
        }
    }

    /// <summary>
    /// Indicates whether this node is a remote node.
    /// </summary>
    [JsonIgnore]
    public bool IsRemoteNode =>
        !System.IO.Path.Exists(FilePath) && EvidenceId is { } evidenceId && evidenceId != default
        || DownloadStatus.IsActiveOrPending();

    #endregion

    #region Construction

    /// <summary>
    /// Json.NET uses this constructor; the empty path passes the null check and the services come
    /// from Locator.
    /// </summary>
    [JsonConstructor]
    public FileInputNode() : this("")
    {
    }

    public FileInputNode(string filePath, Properties.ILocalizer? stringLocalizer = null, IMessenger? messenger = null, IPreProcessFileService? preProcessFileService = null, IFileMetadataService? fileMetadataService = null) : base(messenger)
    {
        StringLocalizer = stringLocalizer ?? Locator.GetRequiredService<Properties.ILocalizer>();
        PreProcessFileService = preProcessFileService ?? Locator.GetRequiredService<IPreProcessFileService>();
        _FileMetadataService = fileMetadataService ?? Locator.GetRequiredService<IFileMetadataService>();

        // A null path throws; OriginalFilePath keeps the path the node was created with.
        FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));

        OriginalFilePath = FilePath;

        // Set the node version to 1 when loaded from file
        NodeVersion = 1;
    }

    #endregion

    #region Methods

    protected void LoadFromFileInfo(VideoFileInfo? fileInfo)
    {
        // When the file info carries a non-blank original path, it replaces FilePath; null file
        // info leaves FilePath as it is.
        var originalFilePath = fileInfo is not null
            ? fileInfo.OriginalFilePath
            : null;
        if (!string.IsNullOrWhiteSpace(originalFilePath))
        {
            FilePath = originalFilePath;
        }

        // Applies only when the node is on Auto and the loaded metadata's effective codec is not
        // Auto; writing base.ForceInputCodec skips this class's setter, so the codec is recorded
        // without clearing FileInfo or streams.
        if (ForceInputCodec == ForceInputCodec.Auto
            && fileInfo?.Metadata is not null
            && fileInfo.Metadata.EffectiveCodec != ForceInputCodec)
        {
            base.ForceInputCodec = fileInfo.Metadata.LoadedWithCodec;
        }

        // Streams are rebuilt only when metadata lists them; null file info keeps the current
        // stream nodes.
        if (fileInfo?.Metadata?.Streams is { } streams)
        {
            LoadStreams(streams);
        }

        OnPropertyChanged("PlayerSource");
    }

    protected void LoadStreams(IEnumerable<Stream> streams)
    {
        // Snapshot taken before the list is replaced, so existing stream nodes can be matched and
        // reused.
        var previousStreams = Streams.ToArray();

        // Streams of Unknown type are dropped; each remaining stream reuses a previous node that
        // Stream.IsSameComparer treats as equal, keeping its state, and otherwise gets a new node
        // from GetStreamNode.
        var newStreams = streams.Where(s => s.Types != StreamTypes.Unknown)
                                .Select(s => previousStreams.FirstOrDefault(o => Stream.IsSameComparer.Equals(o.Stream, s))
                                             ?? GetStreamNode(s))
                                .ToList();

        // Assigned through the setter so new streams inherit InputFrameRate and OutputTypes is
        // re-raised.
        Streams = newStreams;

        if (Streams.Any())
        {
            FileMetadata? fileData = null;
            // File-level metadata is read only when OriginalFilePath resolves to a file; a
            // directory or missing path leaves fileData null.
            if (PathHelper.TryGetInfo(OriginalFilePath, out var fileSystemInfo) && fileSystemInfo is System.IO.FileInfo fileInfo)
            {
                fileData = _FileMetadataService.GetFileMetadata(fileInfo);
            }

            foreach (var stream in Streams)
            {
                // Only streams with no default display name are named: first the stream's channel
                // name, then the name stored in the file at the stream's index, which is also
                // saved as the channel name, then a generated localized name.
                if (string.IsNullOrEmpty(stream.NodeMetadata.GetDefaultDisplay()))
                {
                    var streamName = string.Empty;

                    if (!string.IsNullOrEmpty(stream.Stream.ChannelName))
                    {
                        streamName = stream.Stream.ChannelName!;
                    }
                    else if (!string.IsNullOrEmpty(stream.Stream.CodecType))
                    {
                        // One-based position among streams of the same type with a lower index;
                        // with audio at indices 1 and 3, the stream at index 3 counts one earlier
                        // audio stream and gets number 2.
                        var streamNumber = (stream.FileNode.Streams?.Count(x => x.Stream.Types == stream.Stream.Types &&
                                                                         x.Stream.Index < stream.Stream.Index) ?? 0) + 1;

                        // The bounds check uses the stream's index, not its position in the list,
                        // so stream names are looked up by index.
                        if (fileData != null && fileData.StreamNames.Count > stream.Stream.Index)
                        {
                            streamName = fileData.StreamNames[stream.Stream.Index];

                            stream.Stream.ChannelName = streamName;
                        }
                        else
                        {
                            var subclip = this.GetSubclip();

                            // A subclip takes its source node's name, falling back to a generated
                            // name numbered from the subclip's stream index plus one; with no
                            // subclip that number is null and prints as empty.
                            if (this is SubclipInputNode)
                            {
                                streamName = subclip?.SourceInputNodeName
                                             ?? GetStreamName(stream.Stream.CodecType, subclip?.StreamIndex + 1);
                            }
                            else
                            {
                                streamName = GetStreamName(stream.Stream.CodecType, streamNumber);
                            }
                        }
                    }

                    // When neither channel name nor codec type is set, an empty name is stored, so
                    // the stream is checked again on the next load.
                    stream.NodeMetadata.SetDefaultDisplay(streamName);
                }
            }
        }

        // Only these three keys are copied to the streams, and a key a stream already has is never
        // overwritten.
        var originalMetadata = NodeMetadata.Where(kv => kv.Key is "*" or "DrivePlayRange_Capture_" or "OffsetTime").ToList();

        // Unlike the copied keys, a non-null unique-timestamps flag is applied to every stream,
        // replacing any value it had.
        var originalHasUniqueTimestamps = NodeMetadata.GetNodeHasUniqueTimestamps();

        foreach (var stream in Streams)
        {
            // Copy the node's metadata to each stream if it isn't already there
            originalMetadata.Where(kv => !stream.NodeMetadata.ContainsKey(kv.Key))
                            .ForEach(kv => stream.NodeMetadata.Set(kv.Key, kv.Value));

            if (originalHasUniqueTimestamps is not null)
            {
                stream.NodeMetadata.SetNodeHasUniqueTimestamps(originalHasUniqueTimestamps.Value);
            }
        }

        string GetStreamName(string codecType, int? streamIndex)
        {
            Properties.LocalizationKey key;

            // Lowercasing makes the match case-insensitive; any other codec type maps to the
            // Unknown key.
            switch (codecType.ToLower(CultureInfo.CurrentCulture))
            {
                case "video":
                    key = Properties.LocalizationKey.StreamInputNode_videoStream_Text;
                    break;
                case "audio":
                    key = Properties.LocalizationKey.StreamInputNode_audioStream_Text;
                    break;
                case "subtitle":
                    key = Properties.LocalizationKey.StreamInputNode_subtitleStream_Text;
                    break;
                default:
                    key = Properties.LocalizationKey.Unknown;
                    break;
            }

            // When the chosen key equals the enum's default value, an empty name is returned
            // instead of looking up text.
            if (key != default)
            {
                // The number is passed as the format argument; a null number becomes an empty
                // string.
                return StringLocalizer.GetString(key, streamIndex?.ToString(CultureInfo.CurrentCulture) ?? "");
            }

            return "";
        }
    }
    
    /// <summary>
    /// Metadata is loaded only when no index exists yet; Index is then read again so an index
    /// created by that load gets its frames loaded.
    /// </summary>
    public override async Task LoadNodeData(IFileLoader fileLoader, IMetadataService metadataService)
    {
        await base.LoadNodeData(fileLoader, metadataService);

        if (Index == null)
        {
            await metadataService.LoadMetadataOnNode(this, default);
        }

        var index = Index;

        if (index is not null and { IsLoaded: false })
        {
            await index.LoadFramesAsync(CancellationToken.None).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Factory for new stream nodes; derived node types can supply their own stream node type.
    /// </summary>
    protected virtual StreamInputNode GetStreamNode(Stream stream) =>
        new(stream, this);

    #endregion

    #region IHaveChildNodes

    /// <inheritdoc cref="IHaveChildNodes.Children" />
    public virtual IEnumerable<INode> Children => Streams;

    #endregion

    /// <inheritdoc cref="IInputNode.IsAceFormatFile" />
    public bool IsAceFormatFile => FileInfo?.IsAceFormat ?? false;

    [Editable(false)]
    public ForceInputCodec? AutoDetectedCodec { get; set; }

    /// <summary>
    /// Remote nodes skip metadata loading: the state becomes interrogation with NotRequired
    /// metadata, and the returned data holds the evidence identifiers instead of a file path.
    /// </summary>
    protected override INodeData CreateData()
    {
        if (IsRemoteNode)
        {
            State = InputNodeState.BeingInterrogated;
            MetadataLoadStatus = MetadataLoadStatus.NotRequired;
            return new PartnerEvidenceRemoteNodeData(Name, default, EvidenceId!.Value, this)
            {
                PartnerId = AgencyId,
                OriginalFileId = EvidenceFileId
            };
        }

        var fileNodeData = new FileInputNodeData(this, Name, ForceInputCodec, InputFrameRate, OutputTypes,
            NodeMetadata, FilePath, OriginalFilePath, State, NodeVersion, PreviewImage)
        {
            AggregateInfo = this.AggregateInfo,
            FormatNotes = this.FormatNotes,
            IsUtcDateTime = this.IsUtcDateTime
        };
        // Stream data is built with the new file data as its parent, and the list is materialised
        // before being added.
        fileNodeData.Streams.AddRange(((IHaveStreamData)this).Streams(fileNodeData).ToList());

        OnPropertyChanged("NodeData");

        return fileNodeData;
    }

    /// <summary>
    /// Each stream's data is requested with the file data as parent and cast to stream data.
    /// </summary>
    IEnumerable<StreamInputNodeData> IHaveStreamData.Streams(FileInputNodeData fileNodeData) =>
        Streams.Select(s => (StreamInputNodeData)s.GetData(fileNodeData));

    public void UpdateFileInfo(VideoFileInfo newInfo) => FileInfo = newInfo;

    /// <summary>
    /// Diagrams are supported unless metadata loading has failed.
    /// </summary>
    public override bool SupportsDiagram => MetadataLoadStatus != MetadataLoadStatus.Fail;

    /// <inheritdoc cref="IUpdateSource{ContentType}.UpdateValue"/>
    void IUpdateSource<ContentType>.UpdateValue(ContentType value) =>
        ContentType = value;

    /// <inheritdoc cref="IUpdateSource{NodeDataTypes}.UpdateValue"/>
    void IUpdateSource<NodeDataTypes>.UpdateValue(NodeDataTypes value)
    {
        // Same effect as SetFallbackOutputType.
        _FallbackOutputType = value;
        OnPropertyChanged(nameof(OutputTypes));
    }

    /// <inheritdoc cref="IUpdateSource{int}.UpdateValue"/>
    void IUpdateSource<int>.UpdateValue(int newVersion) => NodeVersion = newVersion;

    /// <summary>
    /// Sets this node's <see cref="BaseInputNode.OriginalDateTime"/>.
    /// </summary>
    public async ValueTask SetNodeOriginalDateTime()
    {
        // Without an index there are no frame timestamps, so the node's dates are left unchanged.
        var index = Index;

        if (index is null)
        {
            return;
        }

        // Each stream's time is the parsed timestamp of the index's first frame for that stream's
        // index; a missing frame or timestamp yields null.
        await SetDateTimes(async i => (await index.GetFirstFrame(i).ConfigureAwait(false))?.ParsedTimestamp?.Timestamp).ConfigureAwait(false);
    }

    public async ValueTask SetNodeOriginalDateTime(CalreroParseResult parseResult)
    {
        // Segments are looked up by stream index, so the parse result needs a segment at every
        // video and audio stream's index.
        await SetDateTimes(i => new ValueTask<DateTime?>(parseResult.ParsedSegments[i].StartTime)).ConfigureAwait(false);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // The base notification is raised first, then values are pushed down to the stream nodes.
        base.OnPropertyChanged(e);

        switch (e.PropertyName)
        {
            case nameof(OffsetTime):
                var offsetTime = OffsetTime;
                // Every stream takes the node's offset, replacing its own.
                _Streams.ForEach(s => s.OffsetTime = offsetTime);
                break;

            case nameof(FileDateTime):
                // Streams that already have an original time get the node's offset again; streams
                // without a file time take the node's; the rest are left as they are.
                _Streams.ForEach(s =>
                {
                    if (s.OriginalDateTime is not null)
                    {
                        s.OffsetTime = OffsetTime;
                    }
                    else if (s.FileDateTime is null)
                    {
                        s.FileDateTime = FileDateTime;
                    }
                });
                break;

            case nameof(OriginalDateTime):
                // Only fills streams with no original time, so times set per stream by
                // SetDateTimes are kept.
                _Streams.ForEach(s =>
                {
                    if (s.OriginalDateTime is null)
                    {
                        s.OriginalDateTime = OriginalDateTime;
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Only video and audio streams are asked for a time; each stream that has one gets it
    /// directly, and the node takes the earliest, so stream times of 10:00:05 and 10:00:02 give the
    /// node 10:00:02.
    /// </summary>
    private async ValueTask SetDateTimes(Func<int, ValueTask<DateTime?>> lookup)
    {
        var minDateTime = new List<DateTime>();
        var videoAndAudioStreams = Streams.Where(x => x.Stream.IsVideo || x.Stream.IsAudio).ToList();
        foreach (var stream in videoAndAudioStreams)
        {
            var timestamp = await lookup(stream.Stream.Index).ConfigureAwait(false);

            if (timestamp is {} dateTime)
            {
                stream.HasFormatDateTime = true;

                stream.OriginalDateTime = dateTime;

                minDateTime.Add(dateTime);
            }
        }

        // When no stream has a time, the node's date fields are left untouched.
        if (minDateTime.Count == 0)
        {
            return;
        }

        var date = minDateTime.Min();

        HasFormatDateTime = true;

        OriginalDateTime = date;

        // FileDateTime is set only when it has no value yet.
        FileDateTime ??= date;
    }

    /// <summary>
    /// A status with the Pending flag resets Progress to 0; exactly Active, or any failure, sets it
    /// to 1; any other status leaves Progress unchanged.
    /// </summary>
    partial void OnDownloadStatusChanged(RemoteNodeDownloadStatuses oldValue, RemoteNodeDownloadStatuses newValue)
    {
        if (newValue.HasFlag(RemoteNodeDownloadStatuses.Pending))
        {
            Progress = 0;
        }
        else if (newValue == RemoteNodeDownloadStatuses.Active)
        {
            Progress = 1;
        }
        else if (newValue.HasFailure())
        {
            Progress = 1;
        }
    }
}

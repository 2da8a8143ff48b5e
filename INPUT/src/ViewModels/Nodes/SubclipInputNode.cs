/*
 * Presents one subclip, a section of a source video file, as an input node whose state is saved
 * with opt-in JSON. Assigning a different Subclip rebuilds the marked sections and the name from
 * its frames. Streams narrows the file's streams to the subclip's own stream plus the audio
 * streams, and OutputTypes and CreateData both build on that narrowed list. Name and Description
 * are stored in NodeMetadata, so metadata updates re-raise their change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Services;
using INPUT.Views.Mapping.ProjectMap;
using Newtonsoft.Json;
using Stream = INPUT.Lib.Models.Stream;
using INPUT.Lib.Extensions;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public partial class SubclipInputNode : FileInputNode, ISubclipNode, IHaveTimelineIndicatorColor, IHaveSourceNode
{
    private Subclip? _Subclip;

    [ObservableProperty]
    private bool _IsFocused;

    [ObservableProperty]
    [JsonProperty("TimelineIndicatorColor")]
    private Norderio.Ffmpeg.Models.Color? _TimelineIndicatorColor;

    [JsonProperty(PropertyName = "Subclip")]
    public Subclip? Subclip
    {
        get => _Subclip;
        set 
        {
            // Assigning an equal subclip does nothing, so marked sections edited since the last
            // rebuild are kept.
            if (!Equals(_Subclip, value))
            {
                _Subclip = value;
                OnSubclipChanged(value);
            }
        }
    }

    public string? SourceFilePath => Subclip?.SourceFilePath;

    public override IList<StreamInputNode> Streams 
    { 
        get 
        {
            // Example: with streams at indexes 0 and 1 (video) and 2 (audio), and a StreamIndex of
            // 1, streams 1 and 2 are returned. A single stream is returned whatever its index.
            if (_Streams is not { } streams || streams.Count <= 0)
                return Array.Empty<StreamInputNode>();

            if (streams.Count == 1)
                return _Streams;

            if (Subclip is null)
                return Array.Empty<StreamInputNode>();

            int streamIndex = Subclip.StreamIndex;
            return _Streams.Where(x => x.Stream.Index == streamIndex || x?.Stream?.IsAudio == true).ToList();
        }
    }

    [JsonProperty(PropertyName = "SourceId")]
    public Guid SourceId { get; init; }

    /// <summary>
    /// Json.NET uses this constructor, then fills the opted-in properties, so the Subclip setter
    /// runs its rebuild.
    /// </summary>
    [JsonConstructor]
    private SubclipInputNode(){}

    /// <summary>
    /// Removes any marked sections whose IN and OUT match the subclip boundaries.
    /// </summary>
    public void ClearFullClipMarkedSections() => MarkedSections.Where(IsFullClipMarkedSection)
        .ToList().ForEach(x => MarkedSections?.Remove(x));

    public override string? Name 
    { 
        // A null display value reads as an empty string.
        get => NodeMetadata.GetDefaultDisplay() ?? ""; 
        set => NodeMetadata.SetDefaultDisplay(value); 
    }

    public override string? Description
    {
        get => NodeMetadata.GetNarrativeReportText();
        set => NodeMetadata.SetNarrativeReportText(value);
    }

    public override ForceInputCodec ForceInputCodec
    {
        get => base.ForceInputCodec;
        set => base.ForceInputCodec = value;
    }

    protected override void OnMetadataUpdated(object? sender, ReadOnlyMemory<string> e)
    {
        // Name and Description are read from metadata, so a metadata change must notify both.
        base.OnMetadataUpdated(sender, e);

        OnPropertyChanged(nameof(Description));
        OnPropertyChanged(nameof(Name));
    }

    public SubclipInputNode(
        Subclip subclip,
        VideoFileInfo fileInfo,
        INPUT.Properties.ILocalizer stringLocalizer,
        IMessenger messenger,
        double? inputFrameRate = null,
        DateTime? startTime = null,
        Metadata? parentMetadata = null,
        IPreProcessFileService? preProcessFileService = null,
        Lib.Services.FileMetadata.IFileMetadataService? fileMetadataService = null,
        Lib.FileList.ITimeZoneProvider? timezoneProvider = null)
        : base(fileInfo.SourceFilePath, stringLocalizer, messenger, preProcessFileService, fileMetadataService)
    {
        timezoneProvider ??= Lib.Locator.GetRequiredService<Lib.FileList.ITimeZoneProvider>();

        if (parentMetadata != null)
        {
            if (parentMetadata.GetNodeHasUniqueTimestamps() is { } hasUniqueTimestamps)
            {
                NodeMetadata.SetNodeHasUniqueTimestamps(hasUniqueTimestamps);
            }
        }

        // The field is set before OnSubclipChanged runs, because that method reads the Subclip
        // property rather than its argument.
        _Subclip = subclip;

        NodeMetadata.SetFileDateTime(startTime, timezoneProvider.Current);
        OnSubclipChanged(subclip);

        NodeVersion = 1;
        InputFrameRate = inputFrameRate;
        FileInfo = fileInfo;

        // When the starting frame carries a parsed timestamp, that timestamp replaces the given
        // start time for both date-time properties.
        if (Subclip.StartingFrame?.ParsedTimestamp?.Timestamp is not null and var time)
        {
            OriginalDateTime = time;
            FileDateTime = time;
        }

        NodeMetadata.SetTitle(string.Empty);
    }

    private void OnSubclipChanged(Subclip? value)
    {
        // Old sections are discarded. At most one section is added, and it spans from the
        // subclip's mark-in frame to its ending frame.
        MarkedSections.Clear();

        if (Subclip?.StartingFrame is not null)
        {
            MarkedSections.Add(new MarkedSection(Subclip.StartingFrame.StreamIndex)
            {
                MarkIn = Subclip?.GetMarkInFrame(),
                MarkOut = Subclip.EndingFrame
            });
        }

        Name = _Subclip?.Name ?? string.Empty;
    }

    protected override StreamInputNode GetStreamNode(Stream stream)
        => new SubclipStreamInputNode(stream, Subclip, this, Messenger);

    protected override INodeData CreateData()
    {
        // Builds a snapshot of the node's current settings, to which the stream data is then
        // attached.
        var subData = new SubclipInputNodeData(this, Name, ForceInputCodec, InputFrameRate, OutputTypes, NodeMetadata, FilePath, OriginalFilePath, Subclip, State, NodeVersion, PreviewImage)
        {
            AggregateInfo = AggregateInfo
        };

        // Each stream builds its data with the new node data as its parent, and only the narrowed
        // Streams list is included.
        subData.Streams.AddRange(Streams.Select(s => (StreamInputNodeData)s.GetData(subData)).ToList());

        return subData;
    }

    /// <summary>
    /// Combines the output types of the narrowed streams with bitwise OR; with no streams the
    /// result is zero.
    /// </summary>
    public override NodeDataTypes OutputTypes => Streams.Aggregate((NodeDataTypes)0, (cur, stream) => cur | stream.OutputTypes);

    private bool IsFullClipMarkedSection(MarkedSection x)
    {
        if (x.MarkIn is { } markIn)
        {
            // A section counts as covering the full clip only when its mark-in frame equals
            // InFrame and its mark-out equals OutFrame; a missing mark-in or mark-out means it
            // does not.
            if (markIn.MarkedFrame.Equals(Subclip.InFrame) != true)
                return false;

            if (x.MarkOut is { } markOut && markOut.Equals(Subclip.OutFrame) == true)
                return true;
        }
        return false;
    }
}

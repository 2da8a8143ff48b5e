/*
 * Represents a video input read from a numbered image file pattern and turns its settings into
 * input node data.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes;

[JsonObject(MemberSerialization.OptIn)]
public class ImageSequenceInputNode : BaseFileInputNode
{
    public override NodeDataTypes OutputTypes => NodeDataTypes.Video;

    public override ForceInputCodec ForceInputCodec { get; set; }

    /// <summary>
    /// Null leaves the start frame unset; under opt-in serialization only JSON-marked members are
    /// saved.
    /// </summary>
    [JsonProperty(PropertyName = "StartNumber")]
    public int? StartNumber { get; set; }

    [JsonProperty(PropertyName = "NumberOfFrames")]
    public int? NumberOfFrames { get; set; }

    /// <summary>
    /// Chains to the pattern constructor with a null pattern and messenger.
    /// </summary>
    public ImageSequenceInputNode(): this(null)
    {
    }

    public ImageSequenceInputNode(string? filePathPattern, IMessenger? messenger = null) : base(messenger)
    {
        IsItemExpanded = false;
        FilePath = filePathPattern;
    }

    protected override INodeData CreateData() => new ImageSequenceInputNodeData(this, Name, ForceInputCodec, InputFrameRate, OutputTypes, NodeMetadata, FilePath, OriginalFilePath, StartNumber, NumberOfFrames, State, PreviewImage);
}

using System.Xml.Serialization;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.ReportAssets;

/// <summary>
/// Represents raw or exported clip or snapshot assets. 
/// </summary>
public class ImageVideoAssets
{
    /// <summary>
    /// Gets or sets the input node for this video.
    /// </summary>
    public IInputNode InputNode { get; set; }

    /// <summary>
    /// Gets or sets the Occurrence GUID.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the FilePath to the exported video.
    /// </summary>
    public string VideoFilePath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to embed file in report.
    /// </summary>
    public bool EmbedInPdf { get; set; } = true;

    /// <summary>
    /// Gets a value indicating whether this is an audio only (i.e. No video stream).
    /// </summary>
    public bool IsAudioOnly => (InputNode as FileInputNode)?.Streams.All(x => x.Stream.GetNodeDataType() == NodeDataTypes.Audio) == true;
}

/*
 * Represents one stream taken from a file input node, keeping the Stream and its parent
 * FileInputNodeData. The file path and forced codec are read through the parent. The stream types
 * come from the single Stream. Equality and hashing add the Stream and the parent to the base
 * input data.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using Stream = INPUT.Lib.Models.Stream;
using System.Collections.Generic;

namespace INPUT.Lib.NodeData;

public class StreamInputNodeData : BaseInputNodeData, INamedStream, IHaveStreamTypes
{
    public StreamInputNodeData(
        object source, 
        string name, 
        ForceInputCodec forceInputCodec, 
        double? inputFrameRate, 
        NodeDataTypes outputTypes, 
        Metadata nodeMetadata, 
        FileInputNodeData fileNodeData, 
        Stream stream, 
        InputNodeState state, 
        string previewImage
    ) : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, state, previewImage)
    {
        this.Stream = stream;
        this.FileNodeData = fileNodeData;
    }

    public Stream Stream { get; }

    /// <summary>
    /// This always has exactly one element: the Stream's Types value.
    /// </summary>
    public IEnumerable<StreamTypes> StreamTypes => [Stream.Types];

    public FileInputNodeData FileNodeData { get; }

    /// <summary>
    /// Reads through the parent node, so a null FileNodeData throws here.
    /// </summary>
    public string FilePath => FileNodeData.FilePath;

    /// <summary>
    /// Returns the parent file's codec, not the forceInputCodec passed to this constructor.
    /// </summary>
    public override ForceInputCodec ForceInputCodec => FileNodeData.ForceInputCodec;

    protected bool Equals(StreamInputNodeData other)
    {
        // object.Equals treats two null Streams or two null parents as equal, and otherwise calls
        // their own Equals.
        return base.Equals(other) && object.Equals(this.Stream, other.Stream) && object.Equals(this.FileNodeData, other.FileNodeData);
    }

    public override bool Equals(INodeData other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        if (other.GetType() != this.GetType())
            return false;
        return this.Equals((StreamInputNodeData)(object)other);
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(base.GetHashCode(), this.Stream, this.FileNodeData);
    }

    /// <summary>
    /// Uses the metadata's default display text, falling back to the stream's own name when that
    /// text is null.
    /// </summary>
    string Models.INamedStream.Name => NodeMetadata.GetDefaultDisplay() ?? Stream.Name;

    string Models.INamedStream.RecordingName => Stream.RecordingName;
}

/*
 * A stream input node limited to a subclip. It inherits the stream and parent-file data and adds
 * the Subclip to equality and hashing. Equals(INodeData) routes through Equals(object), so both
 * entry points share one null, identity and exact-type check.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using Stream = INPUT.Lib.Models.Stream;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.NodeData;

public class SubclipStreamInputNodeData : StreamInputNodeData, ISubclipNodeData, INPUT.Lib.Arguments.Interfaces.IInputNodeData, INodeData, System.IEquatable<INodeData>, IHaveOutputType
{
    public SubclipStreamInputNodeData(
        object source,
        string name,
        ForceInputCodec forceInputCodec,
        double? inputFrameRate,
        NodeDataTypes outputTypes,
        Metadata nodeMetadata,
        FileInputNodeData fileNodeData,
        Stream stream,
        Subclip subclip, 
        InputNodeState state, 
        string previewImage) : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, fileNodeData, stream, state, previewImage)
    {
        Subclip = subclip;
    }

    public Subclip Subclip { get; }

    protected bool Equals(SubclipStreamInputNodeData other)
    {
        // The base comparison covers the input data, Stream and FileNodeData; object.Equals then
        // treats two null Subclips as equal.
        return base.Equals(other) && object.Equals(this.Subclip, other.Subclip);
    }

    /// <summary>
    /// Equals(INodeData) defers to this override, so both compare the Subclip.
    /// </summary>
    public override bool Equals(INodeData other)
    {
        return this.Equals((object)other);
    }

    /// <summary>
    /// Overrides object.Equals; compares the type, the base data and the Subclip.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        // A plain StreamInputNodeData never equals this subclass, even when its stream data
        // matches.
        if (obj.GetType() != this.GetType())
            return false;
        return this.Equals((SubclipStreamInputNodeData)obj);
    }

    public override int GetHashCode()
    {
        // Multiplies the base hash by 397 and XORs in the Subclip's hash, or 0 when the Subclip is
        // null.
        return base.GetHashCode() * 397 ^ (this.Subclip != null ? this.Subclip.GetHashCode() : 0);
    }
}

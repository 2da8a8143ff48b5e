/*
 * A file input node limited to a subclip. It stores the Subclip alongside the inherited file data
 * and adds it to equality and hashing. Equals(INodeData) routes through Equals(object), which
 * requires the exact same runtime type before running the typed comparison. Its stream types come
 * from the inherited Streams, one type per stream.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.NodeData;

public class SubclipInputNodeData : FileInputNodeData, INPUT.Lib.NodeData.ISubclipNodeData, IInputNodeData, INodeData, System.IEquatable<INodeData>, IHaveOutputType
{
    /// <summary>
    /// A fixed version number for this node type, separate from the per-instance NodeVersion
    /// property.
    /// </summary>
    public const int CurrentNodeVersion = 1;
    
    public override int NodeVersion { get; set; }
    
    public Subclip Subclip { get; }

    public SubclipInputNodeData(object source, string name, FileList.ForceInputCodec forceInputCodec, double? inputFrameRate, NodeDataTypes outputTypes, Metadata nodeMetadata,
        string filePath, string originalFilePath, Subclip subclip, InputNodeState state, int nodeVersion, string previewImage)
        : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, filePath, originalFilePath, state, nodeVersion, previewImage)
    {
        Subclip = subclip;
    }

    /// <summary>
    /// Single throws if any stream reports zero or several types, so each stream must carry exactly
    /// one.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<StreamTypes> StreamTypes =>
        Streams.Select(x => x.StreamTypes.Single());

    protected bool Equals(SubclipInputNodeData other)
    {
        // object.Equals treats two null Subclips as equal and otherwise uses the Subclip's own
        // Equals.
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
        if (obj.GetType() != this.GetType())
            return false;
        return this.Equals((SubclipInputNodeData)obj);
    }

    public override int GetHashCode()
    {
        // A null Subclip hashes as 0; otherwise its hash is XOR-ed into base.GetHashCode()
        // multiplied by 397.
        return base.GetHashCode() * 397 ^ (this.Subclip != null ? this.Subclip.GetHashCode() : 0);
    }
}

/*
 * Extends input node data with a source file path, the path it was copied from, generated filter
 * streams, aggregate media info and a metadata load status. Format notes, the UTC flag and load
 * status updates are relayed to the Source object when it implements the matching interface, so
 * Source acts as the store these members share. Equality compares the base data, both paths
 * ordinally and the load status, and only between instances of the same runtime type.
 */
using System;
using System.Collections.Generic;
using Norderio.Ffmpeg.Filters;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Models;
using INPUT.Lib.FileList;
using static System.String;

namespace INPUT.Lib.NodeData;

public partial class BaseFileInputNodeData : BaseInputNodeData,
    IUpdateSource<MetadataLoadStatus>
{
    protected BaseFileInputNodeData(object source, string name, ForceInputCodec forceInputCodec, double? inputFrameRate, NodeDataTypes outputTypes,
        Metadata nodeMetadata, string filePath, string originalFilePath, InputNodeState state, string previewImage)
        : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, state, previewImage)
    {
        FilePath = filePath;
        OriginalFilePath = originalFilePath;
        // Starts empty. The property has no setter, but callers can add to or remove from the
        // list.
        GeneratedStreams = new();
        // Starts as the shared empty Default and can be replaced only through an init assignment.
        AggregateInfo = AggregateMediaInfo.Default;
    }

    protected bool Equals(BaseFileInputNodeData other)
    {
        return 
            base.Equals(other)
            && string.Equals(FilePath, other.FilePath, StringComparison.Ordinal)
            && MetadataLoadStatus == other.MetadataLoadStatus
            && string.Equals(OriginalFilePath, other.OriginalFilePath, StringComparison.Ordinal);
    }

    public override bool Equals(INodeData other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((BaseFileInputNodeData)other);
    }

    /// <summary>
    /// Called by the MetadataLoadStatus setter before the field is stored, so the Source sees the
    /// new value first. Does nothing when Source lacks the interface.
    /// </summary>
    public void UpdateValue(MetadataLoadStatus value)
    {
        (Source as IUpdateSource<MetadataLoadStatus>)?.UpdateValue(value);
    }

    public override int GetHashCode()
    {
        // Combines the base hash and both paths with the multiply-by-397 and xor pattern.
        // MetadataLoadStatus is left out, so a status change does not alter the hash.
        return (((base.GetHashCode() * 397) ^ (FilePath != null ? FilePath.GetHashCode(StringComparison.Ordinal) : 0)) * 397) ^ (OriginalFilePath != null ? OriginalFilePath.GetHashCode(StringComparison.Ordinal) : 0);
    }

    /// <summary>
    /// The Source File path.
    /// </summary>
    public string FilePath { get; }

    /// <summary>
    /// Generated Streams
    /// </summary>
    public List<FilterSpecBase> GeneratedStreams { get; }

    /// <summary>
    /// Read from NodeMetadata under a fixed key string.
    /// </summary>
    public Guid? EvidenceId => NodeMetadata.Get<Guid?>("a2b2e0e7-6cf0-4b83-b8d0-954e05e952b1");

    /// <summary>
    /// Get or set the Metadata load status
    /// </summary>
    public MetadataLoadStatus MetadataLoadStatus
    {
        // The value is kept in the compiler-provided backing field, which the setter assigns.
        get;
        set
        {
            UpdateValue(value);
            field = value;
        }
    }

    /// <summary>
    ///  The Original file Path, if this node was copied from another node
    /// </summary>
    public string OriginalFilePath { get; }

    public virtual int NodeVersion { get; set; }

    /// <summary>
    /// The aggregated media info for this node.
    /// </summary>
    public AggregateMediaInfo AggregateInfo { get; init; }
}

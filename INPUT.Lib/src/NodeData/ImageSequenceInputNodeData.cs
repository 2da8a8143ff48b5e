/*
 * Input node data for a numbered image sequence. It adds a start number and a frame count to the
 * file input data and includes both in equality and hashing. StreamTypes always reports exactly
 * one video stream, regardless of metadata.
 */
using System.ComponentModel.DataAnnotations;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;

namespace INPUT.Lib.NodeData;

public class ImageSequenceInputNodeData : BaseFileInputNodeData, IHaveStreamTypes
{
    /// <summary>
    /// Both values are get-only and nullable, and the lifted == used in Equals treats two nulls as
    /// equal.
    /// </summary>
    [Editable(false)] public int? StartNumber { get; }
    [Editable(false)] public int? NumberOfFrames { get; }

    public ImageSequenceInputNodeData(object source,
                                      string name,
                                      ForceInputCodec forceInputCodec,
                                      double? inputFrameRate,
                                      NodeDataTypes outputTypes,
                                      Metadata nodeMetadata,
                                      string filePath,
                                      string originalFilePath,
                                      int? startNumber,
                                      int? numberOfFrames,
                                      InputNodeState state,
                                      string previewImage) : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, filePath, originalFilePath, state, previewImage)
    {
        StartNumber          = startNumber;
        NumberOfFrames = numberOfFrames;
    }

    /// <summary>
    /// Returns a new single-element array on every call.
    /// </summary>
    public IEnumerable<StreamTypes> StreamTypes => new[] { Models.StreamTypes.Video };

    protected bool Equals(ImageSequenceInputNodeData other)
    {
        return base.Equals(other) && StartNumber == other.StartNumber && NumberOfFrames == other.NumberOfFrames;
    }

    /// <summary>
    /// This overrides object.Equals rather than the INodeData overload, and it requires an exact
    /// runtime type match.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ImageSequenceInputNodeData)obj);
    }

    public override int GetHashCode()
    {
        // HashCode.Combine accepts the nullable values directly, so null start or frame values
        // hash consistently.
        return HashCode.Combine(base.GetHashCode(), StartNumber, NumberOfFrames);
    }
}

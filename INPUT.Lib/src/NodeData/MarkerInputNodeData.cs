/*
 * Describes an input node taken from a marker on a source video. It carries the source video path,
 * file info and frame alongside the base file-input settings, and it produces its image file by
 * awaiting a callback supplied by whoever builds it. Equality and hashing extend the base class
 * with the source path, the callback and the identity of the source file. Two instances holding
 * separate but equal-looking VideoFileInfo objects are therefore unequal.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.NodeData;

public class MarkerInputNodeData : BaseFileInputNodeData
{
    public const int CurrentNodeVersion = 1;

    public MarkerInputNodeData(
        object source,
        string name,
        ForceInputCodec forceInputCodec,
        double? inputFrameRate,
        NodeDataTypes outputTypes,
        Metadata nodeMetadata,
        string filePath,
        string originalFilePath,
        string sourceVideoFilePath,
        Func<CancellationToken, Task> generateImageFileCallback,
        VideoFileInfo sourceFile,
        InputNodeState state,
        int nodeVersion,
        Frame sourceFrame,
        string previewImage = null)
        : base(source, name, forceInputCodec, inputFrameRate, outputTypes, nodeMetadata, filePath, originalFilePath, state, previewImage)
    {
        SourceVideoFilePath = sourceVideoFilePath;
        GenerateImageFileCallback = generateImageFileCallback;
        SourceFile = sourceFile;
        NodeVersion = nodeVersion;
        SourceFrame = sourceFrame;
    }

    public string SourceVideoFilePath { get; }

    public Func<CancellationToken, Task> GenerateImageFileCallback { get; }

    public VideoFileInfo SourceFile { get; }

    public Frame SourceFrame { get; }

    /// <summary>
    /// Returns an empty string rather than null when the metadata holds no narrative report text.
    /// </summary>
    public string Description => NodeMetadata.GetNarrativeReportText() ?? "";

    public async Task GenerateImageFile(CancellationToken token)
    {
        // Runs with ConfigureAwait(false), so the continuation does not resume on the caller's
        // context. A null callback throws NullReferenceException here.
        await GenerateImageFileCallback(token).ConfigureAwait(false);
    }

    protected bool Equals(MarkerInputNodeData other)
    {
        // Callbacks compare with delegate equality, so they match when they wrap the same method
        // and target. The source path compares ordinally, and the source file compares by
        // reference only.
        return
            base.Equals(other) &&
            string.Equals(SourceVideoFilePath, other.SourceVideoFilePath, StringComparison.Ordinal) &&
            Equals(GenerateImageFileCallback, other.GenerateImageFileCallback) &&
            ReferenceEquals(SourceFile, other.SourceFile);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals((MarkerInputNodeData)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = base.GetHashCode();
            hashCode = hashCode * 397 ^ (SourceVideoFilePath != null ? SourceVideoFilePath.GetHashCode(StringComparison.Ordinal) : 0);
            hashCode = hashCode * 397 ^ (GenerateImageFileCallback != null ? GenerateImageFileCallback.GetHashCode() : 0);
            // RuntimeHelpers.GetHashCode gives the identity hash, which matches the reference
            // comparison of SourceFile in Equals and is 0 for null.
            hashCode = hashCode * 397 ^ (RuntimeHelpers.GetHashCode(SourceFile));
            return hashCode;
        }
    }
}

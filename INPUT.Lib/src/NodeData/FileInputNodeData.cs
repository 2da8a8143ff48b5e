/*
 * Input node data for a single media file that mirrors much of its state onto Source. Setters push
 * values to Source whenever it implements the matching interface, and getters fall back to Source
 * when no local value is set. FileInfo drives most derived values: Metadata and Index are read
 * from it, OutputTypes is built from its streams, and setting it can fill Streams from the source.
 * UpgradeVersion loads index frames for older node versions of one file type, then records the
 * current version on the source.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using Norderio.Ffmpeg.Filters;

namespace INPUT.Lib.NodeData;

public class FileInputNodeData : BaseFileInputNodeData, IHaveStreamTypes, IUpdateSource<NodeDataTypes?>, IUpdateSource<int>, IUpdateSource<ContentType>
{
    /// <summary>
    /// Serves as the default version in the constructor and as the target version checked in
    /// UpgradeVersion.
    /// </summary>
    public const int CurrentNodeVersion = 1;
    private VideoFileInfo? _FileInfo;
    private ForceInputCodec? _AutoDetectedCodec;
    private NodeDataTypes? _FallbackOutputType;
    private ContentType _ContentType;
    public override int NodeVersion { get; set; }

    public FileInputNodeData(object source, string name, ForceInputCodec forceInputCodec, double? inputFrameRate = null, NodeDataTypes outputTypes = default,
        Metadata metadata = null, string inputPath = null, string filePath = null, InputNodeState state = default, int nodeVersion = CurrentNodeVersion,
        string previewImage = null)
        : base(source, name, forceInputCodec, inputFrameRate, outputTypes, metadata, inputPath, filePath, state, previewImage)
    {
        NodeVersion = nodeVersion;
    }
    /// <summary>
    /// Filled only by the FileInfo setter, and only while it is still empty.
    /// </summary>
    public List<StreamInputNodeData> Streams { get; } = new();
    /// <summary>
    /// Uses metadata stream types when Metadata and its Streams are non-null, and falls back to
    /// Streams otherwise. An empty but non-null metadata stream list therefore does not fall back.
    /// Generated streams are always appended afterwards.
    /// </summary>
    public virtual IEnumerable<StreamTypes> StreamTypes => (Metadata?.Streams?.Select(x => x.Types) ??
                                                            Streams.Select(x => x.Stream.Types))
                                                           .Concat(GeneratedStreams.Select(x => (StreamTypes)x.Outputs));

    public VideoFileInfo? FileInfo
    {
        // A locally set value wins. Otherwise the source's info is used if Source implements
        // IHaveVideoFileInfo, and null is returned if it does not.
        get => _FileInfo ?? (Source as IHaveVideoFileInfo)?.FileInfo;
        set
        {
            _FileInfo = value;
            // The local field is assigned first, so the node is already carrying the new info when
            // it is passed to sd.Streams(this) below.
            if (Source is IUpdateFileInfo s)
            {
                s.UpdateFileInfo(value);
            }

            // The Count == 0 guard means setting FileInfo again neither duplicates nor refreshes
            // the stream list.
            if (Source is IHaveStreamData sd && Streams.Count == 0)
            {
                Streams.AddRange(sd.Streams(this));
            }
        }
    }

    public ForceInputCodec? AutoDetectedCodec
    {
        get => _AutoDetectedCodec ?? (Source as IHaveAutoDetectedCodec)?.AutoDetectedCodec;
        set
        {
            _AutoDetectedCodec = value;
            // The same value, including null, is written to the source, so the local field and the
            // source stay in step.
            if (Source is IHaveAutoDetectedCodec s)
            {
                s.AutoDetectedCodec = value;
            }
        }
    }

    public override ForceInputCodec ForceInputCodec
    {
        get
        {
            // Overrides only an Auto setting, and only when metadata exists and its EffectiveCodec
            // is not Auto. In that case LoadedWithCodec is returned, not EffectiveCodec. An
            // explicitly chosen codec is always returned unchanged.
            if (base.ForceInputCodec == ForceInputCodec.Auto)
            {
                if (FileInfo?.Metadata is not null)
                {
                    if (FileInfo.Metadata.EffectiveCodec != base.ForceInputCodec)
                    {
                        return FileInfo.Metadata.LoadedWithCodec;
                    }
                }
            }

            return base.ForceInputCodec;
        }
    }

    public IIndex? Index => FileInfo?.Index;
    public FfmpegMetadata? Metadata => FileInfo?.Metadata;

    public NodeDataTypes? FallbackOutputType
    {
        get => _FallbackOutputType;
        set
        {
            // Assigning null clears the local value, but UpdateValue forwards only non-null
            // values, so the source keeps its previous value.
            _FallbackOutputType = value;
            UpdateValue(value);
        }
    }

    public ContentType ContentType
    {
        get => _ContentType;
        set
        {
            _ContentType = value;
            UpdateValue(value);
        }
    }

    public string? UnsupportedConversionCodec { get; set; }

    public bool IsUnsupportedForConversion => UnsupportedConversionCodec is not null;

    /// <summary>
    /// FallbackOutputType is used only when there are no metadata streams (or FileInfo, Metadata or
    /// Streams is null) and a fallback is set. Otherwise each stream's type is OR-ed onto
    /// SameAsSource using the container format name. With no streams and no fallback, the result is
    /// default.
    /// </summary>
    public override NodeDataTypes OutputTypes => FileInfo?.Metadata?.Streams?.Any() != true && FallbackOutputType.HasValue
        ? FallbackOutputType.Value
        : FileInfo?.Metadata?.Streams?.Aggregate(NodeDataTypes.SameAsSource,
            (cur, stream) => cur | stream.GetNodeDataType(FileInfo?.Metadata?.Format?.FormatName)) ?? default;


    /// <summary>
    /// The state lives only on Source: without IHavePreProcessedState the getter returns None and
    /// the setter discards the value.
    /// </summary>
    public PreProcessedState PreProcessedState
    {
        get
        {
            if (Source is IHavePreProcessedState s)
            {
                return s.PreProcessedState;
            }

            return PreProcessedState.None;
        }
        set
        {
            if (Source is IHavePreProcessedState s)
            {
                s.PreProcessedState = value;
            }
        }
    }

    /// <summary>
    /// Streams, ContentType, AutoDetectedCodec and NodeVersion are not compared.
    /// </summary>
    protected bool Equals(FileInputNodeData other)
    {
        return base.Equals(other) && Equals(FileInfo, other.FileInfo) && FallbackOutputType == other.FallbackOutputType;
    }

    public void UpdateValue(NodeDataTypes? value)
    {
        // The source interface takes a non-nullable type, which is why null values are never
        // forwarded.
        if (Source is IUpdateSource<NodeDataTypes> s && value is not null)
        {
            s.UpdateValue(value.Value);
        }
    }

    public void UpdateValue(ContentType value)
    {
        if (Source is IUpdateSource<ContentType> s)
        {
            s.UpdateValue(value);
        }
    }

    public void UpdateValue(int value)
    {
        if (Source is IUpdateSource<int> s)
        {
            s.UpdateValue(value);
        }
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

        return Equals((FileInputNodeData)obj);
    }

    public override int GetHashCode()
    {
        // Only the base hash is used, so instances that are equal under the extra fields compared
        // in Equals still hash alike.
        return base.GetHashCode();
    }

    /// <summary>
    /// Follows the same pattern as PreProcessedState: null when Source lacks the interface, and a
    /// dropped set.
    /// </summary>
    public string? PreProcessConvertedFileName
    {
        get
        {
            if (Source is IHavePreProcessedState s)
            {
                return s.PreProcessConvertedFileName;
            }

            return null;
        }
        set
        {
            if (Source is IHavePreProcessedState s)
            {
                s.PreProcessConvertedFileName = value;
            }
        }
    }

    public async Task UpgradeVersion(UserFileType fileType, CancellationToken token)
    {
        var index = FileInfo?.Index;
        // Frames are loaded only when an index exists, the stored version differs from
        // CurrentNodeVersion and the file type is AceFormat. If the load throws, the version
        // update below is never reached.
        if (index is not null && NodeVersion != CurrentNodeVersion && fileType == UserFileType.AceFormat)
        {
            await index.LoadFramesAsync(token).ConfigureAwait(false);
            // The new version is forwarded to Source through UpdateValue(int). The NodeVersion
            // property of this instance is not assigned here.
            UpdateValue(CurrentNodeVersion);
        }
    }
}

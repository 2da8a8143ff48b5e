/*
 * Describes a span of frames in one stream of a source file. It records how seeking is done, the
 * key frame seeking starts from, how far the first wanted frame lies from that key frame, and the
 * starting and ending frames. The constructor checks its inputs and copies the starting and ending
 * frames into InFrame and OutFrame. Most frame fields are init-only after that. Newtonsoft.Json
 * attributes fix each serialized name. Value equality covers seek mode, frames, distance, source
 * path, name and description, but not the stream index, the in and out frames, the file size or
 * the source node.
 */
using System;
using INPUT.Lib.Models.Framing;
using Newtonsoft.Json;

namespace INPUT.Lib.Models;

/// <summary>
/// As a record it supports == and with-copies. The Equals declared below replaces the generated
/// one, so == follows it too.
/// </summary>
public sealed record Subclip
{
    private readonly int streamIndex;
    private readonly Frame inFrame;
    private readonly Frame outFrame;
    private SeekMode seekMode;
    private readonly Frame startingKeyFrame;
    /// <summary>
    /// Assigned only in the constructor, since its property has no init or set accessor.
    /// </summary>
    private readonly int distanceToStartingFrame;
    private readonly Frame startingFrame;
    private readonly Frame endingFrame;
    private string sourceFilePath;
    private long fileSize;
    private string name;
    private string description;
    private Guid sourceInputNodeId; //Guid.Empty by default.
    private readonly string sourceInputNodeName;

    [JsonProperty("StreamIndex")]
    public int StreamIndex
    {
        get => streamIndex;
        init => streamIndex = value;
    }

    [JsonProperty("InFrame")]
    public Frame InFrame
    {
        get => inFrame;
        init => inFrame = value;
    }

    [JsonProperty("OutFrame")]
    public Frame OutFrame
    {
        get => outFrame;
        init => outFrame = value;
    }

    /// <summary>
    /// Can be set after construction and takes part in Equals and GetHashCode. Changing it on a
    /// subclip stored as a key in a hashed collection changes that subclip's hash.
    /// </summary>
    [JsonProperty("SeekMode")]
    public SeekMode SeekMode
    {
        get => seekMode;
        set => seekMode = value;
    }

    [JsonProperty("StartingKeyFrame")]
    public Frame StartingKeyFrame
    {
        get => startingKeyFrame;
        init => startingKeyFrame = value;
    }

    /// <summary>
    /// Getter only, so the value comes solely from the constructor, which refuses negatives.
    /// </summary>
    [JsonProperty("DistanceToStartingFrame")]
    public int DistanceToStartingFrame
    {
        get => distanceToStartingFrame;
    }

    [JsonProperty("StartingFrame")]
    public Frame StartingFrame
    {
        get => startingFrame;
        init => startingFrame = value;
    }

    [JsonProperty("EndingFrame")]
    public Frame EndingFrame
    {
        get => endingFrame;
        init => endingFrame = value;
    }

    /// <summary>
    /// Whether the subclip covers frames yet: both its starting and ending frame are set.
    /// </summary>
    [JsonIgnore]
    public bool HasContent => StartingFrame is not null && EndingFrame is not null;

    [JsonProperty("SourceFilePath")]
    public string SourceFilePath
    {
        get => sourceFilePath;
        set => sourceFilePath = value;
    }

    [JsonProperty("FileSize")]
    public long FileSize
    {
        get => fileSize;
        set => fileSize = value;
    }

    [JsonProperty("Name")]
    public string Name
    {
        get => name;
        set => name = value;
    }

    [JsonProperty("Description")]
    public string? Description
    {
        get => description;
        set => description = value;
    }

    /// <summary>
    /// Tries StartingFrame, then StartingKeyFrame, then EndingFrame, and returns the StreamIndex of
    /// the first one that is not null. The result is null only if all three are null.
    /// </summary>
    public int? GetStreamIndex()
    {
        return StartingFrame?.StreamIndex ?? StartingKeyFrame?.StreamIndex ?? EndingFrame?.StreamIndex;
    }

    [JsonProperty("SourceInputNodeId")]
    public Guid SourceInputNodeId
    {
        get => sourceInputNodeId;
        set => sourceInputNodeId = value;
    }

    [JsonProperty("SourceInputNodeName")]
    public string SourceInputNodeName
    {
        get => sourceInputNodeName;
        init => sourceInputNodeName = value;
    }

    public Subclip(SeekMode seekMode, Frame startingKeyFrame, int distanceToStartingFrame, Frame startingFrame, Frame endingFrame, string sourceFilePath, int streamIndex)
    {
        // Unknown is refused so every clip states how seeking is done.
        if (seekMode == SeekMode.Unknown)
            throw new ArgumentException("A seek mode must be specified", nameof(seekMode));
        
        // A distance of 0 is allowed; any negative value throws.
        ArgumentOutOfRangeException.ThrowIfNegative(distanceToStartingFrame);

        this.SeekMode               = seekMode;
        // Each null argument throws ArgumentNullException. Checks follow assignment order, so a
        // null key frame is reported before a null starting frame.
        this.StartingKeyFrame       = startingKeyFrame ?? throw new ArgumentNullException(nameof(startingKeyFrame));
        this.distanceToStartingFrame = distanceToStartingFrame;
        this.StartingFrame          = startingFrame ?? throw new ArgumentNullException(nameof(startingFrame));
        this.EndingFrame            = endingFrame ?? throw new ArgumentNullException(nameof(endingFrame));
        // The in and out frames start as the same references as the starting and ending frames. An
        // object initializer or with-copy can later set them apart.
        this.InFrame                = startingFrame;
        this.OutFrame               = endingFrame;
        this.SourceFilePath         = sourceFilePath ?? throw new ArgumentNullException(nameof(sourceFilePath));
        // Stored as given and not checked against the stream indexes of the frames.
        this.StreamIndex            = streamIndex;
    }

    public bool Equals(Subclip? other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        // Frames are compared through the static object.Equals, so nulls are handled. StreamIndex,
        // InFrame, OutFrame, FileSize and the source node fields take no part.
        return Equals(SeekMode, other.SeekMode) && Equals(StartingKeyFrame, other.StartingKeyFrame) &&
               DistanceToStartingFrame == other.DistanceToStartingFrame && Equals(StartingFrame, other.StartingFrame) &&
               Equals(EndingFrame, other.EndingFrame) &&
               string.Equals(SourceFilePath, other.SourceFilePath, StringComparison.Ordinal) &&
               string.Equals(Name, other.Name, StringComparison.Ordinal) &&
               string.Equals(Description, other.Description, StringComparison.Ordinal);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Leaves out SourceFilePath, which Equals does compare. Equal subclips still hash
            // alike, because every hashed field is also compared.
            var hashCode = SeekMode.GetHashCode();
            hashCode = (hashCode * 397) ^ (StartingKeyFrame?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ DistanceToStartingFrame;
            hashCode = (hashCode * 397) ^ (StartingFrame?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (EndingFrame?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (Name?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 397) ^ (Description?.GetHashCode(StringComparison.Ordinal) ?? 0);
            return hashCode;
        }
    }

    public MarkInFrame GetMarkInFrame()
    {
        // Builds a new MarkInFrame on each call from the key frame, starting frame and distance.
        return new MarkInFrame(this.StartingKeyFrame, this.StartingFrame, this.DistanceToStartingFrame);
    }
}

/*
 * Serializable subclip model that converts implicitly to the library Subclip, deriving a seek mode
 * from the stored metadata.
 */
using INPUT.Lib.Models;
using Newtonsoft.Json;
using Norderio;
using Norderio.Ffmpeg.Parsing;

namespace INPUT.Projects.v2;

/// <summary>
/// Only members marked with JsonProperty are read or written.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Subclip
{
    [JsonProperty("Metadata")] 
    public FfmpegMetadata Metadata { get; set; }

    [JsonProperty(PropertyName = "StartingKeyFrame")]
    public Frame StartingKeyFrame { get; set; }

    [JsonProperty(PropertyName = "DistanceToStartingFrame")]
    public int DistanceToStartingFrame { get; set; }

    [JsonProperty(PropertyName = "StartingFrame")]
    public Frame StartingFrame { get; set; }

    [JsonProperty(PropertyName = "EndingFrame")]
    public Frame EndingFrame { get; set; }

    [JsonProperty(PropertyName = "SourceFilePath")]
    public string SourceFilePath { get; set; }

    [JsonProperty(PropertyName = "Name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "Description")]
    public string Description { get; set; }

    /// <summary>
    /// The setter is private, but Newtonsoft.Json can still fill it from JSON because the property
    /// is attributed.
    /// </summary>
    [JsonProperty(PropertyName = "StreamIndex")]
    public int StreamIndex { get; private set; }

    public static implicit operator Lib.Models.Subclip(Subclip subclip)
    {
        // A null source converts to null instead of throwing.
        if (subclip == null)
            return null;
        
        // Without format metadata, the enum's zero value is used.
        var seekMode = default(SeekMode);
        if (subclip.Metadata?.Format is not null)
        {
            // With a format present, a known Duration selects Bytes and a missing one selects
            // Time.
            seekMode = subclip.Metadata?.Format?.Duration is not null
                ? SeekMode.Bytes
                : SeekMode.Time;
        }
        
        // Frames pass through explicit casts; Name and Description are set in the initializer.
        return new Lib.Models.Subclip(
            seekMode,
            (Lib.Models.Framing.Frame)subclip.StartingKeyFrame,
            subclip.DistanceToStartingFrame,
            (Lib.Models.Framing.Frame)subclip.StartingFrame,
            (Lib.Models.Framing.Frame)subclip.EndingFrame,
            subclip.SourceFilePath,
            subclip.StreamIndex
        )
        {
            Name = subclip.Name,
            Description = subclip.Description
        };
    }
}

/*
 * Defines the JSON models a project stores for video input: format and stream metadata, frames,
 * mark-in points and bitmap settings. Most classes opt in to serialization, so only members tagged
 * with JsonProperty are read or written. Several types carry implicit operators into same-named
 * Lib.Models types, so a deserialized FfmpegMetadata can be assigned straight to the library
 * model. Its operator then converts nested Format, TagCollection and Stream values through their
 * own operators. Each operator shown returns null for null input rather than throwing.
 */
using System.IO;
using Newtonsoft.Json;
using INPUT.Projects.v2;
namespace INPUT.Projects.v2;

/// <summary>
/// Holds the values stored for producing a bitmap from a video frame; unlike most classes here it
/// has no conversion operator into a Lib.Models type.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class BitmapGenerationData
{
    [JsonProperty("VideoFilePath")]
    public string VideoFilePath { get; set; }
    /// <summary>
    /// Stays 0 when the key is absent from the JSON, since Newtonsoft leaves unset value-type
    /// properties at their defaults.
    /// </summary>
    [JsonProperty("DistanceFromKeyFrame")]
    public int DistanceFromKeyFrame { get; set; }
    [JsonProperty("Format")]
    public string Format { get; set; }
    /// <summary>
    /// Kept as a string rather than a number; this class does no parsing of it.
    /// </summary>
    [JsonProperty("KeyFrameSeekPosition")]
    public string KeyFrameSeekPosition { get; set; }
    [JsonProperty("StreamIndex")]
    public int StreamIndex { get; set; }
    [JsonProperty("Frame")]
    public Frame Frame { get; set; }
}

/// <summary>
/// Top-level metadata for one input, combining container format, stream list, mark points and the
/// codec it was loaded with.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class FfmpegMetadata
{
    [JsonProperty(PropertyName = "Format")]
    public Format Format { get; set; }
  
    [JsonProperty(PropertyName = "Streams")]
    public List<Stream> Streams { get; set; }

    /// <summary>
    /// MarkIn holds both a key frame and the marked frame, while MarkOut below is a single Frame.
    /// </summary>
    [JsonProperty(PropertyName = "MarkIn")]
    public MarkInFrame MarkIn { get; set; }

    [JsonProperty(PropertyName = "MarkOut")]
    public Frame MarkOut { get; set; }

    /// <summary>
    /// The conversion below casts this explicitly to Lib.FileList.ForceInputCodec, so the two types
    /// must stay convertible.
    /// </summary>
    [JsonProperty(PropertyName = "LoadedWithCodec")]
    public ForceInputCodec LoadedWithCodec { get; set; }

    /// <summary>
    /// Builds the library model field by field; MarkIn and MarkOut are not assigned here.
    /// </summary>
    public static implicit operator Lib.Models.FfmpegMetadata(FfmpegMetadata metadata)
    {
        if (metadata is null)
            return null;

        // Assigning metadata.Format runs the Format implicit operator, so a null Format becomes a
        // null library Format.
        var outputModel = new Lib.Models.FfmpegMetadata
        {
            Format = metadata.Format,
            LoadedWithCodec = (Lib.FileList.ForceInputCodec)metadata.LoadedWithCodec
        };

        // A null Streams list is skipped, leaving the library's Streams unassigned; otherwise each
        // element goes through the Stream operator in order, so two streams give a new two-element
        // list.
        if (metadata.Streams is not null)
            outputModel.Streams = metadata.Streams.Select(x => (Lib.Models.Stream) x).ToList();

        return outputModel;
    }
}

/// <summary>
/// Container-level properties read with snake_case keys such as nb_streams, except FileName,
/// Duration and Size.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Format
{
    [JsonProperty(PropertyName = "FileName")]
    public string FileName { get; set; }

    [JsonProperty(PropertyName = "nb_streams")]
    public int NumberOfStreams { get; set; }

    [JsonProperty(PropertyName = "nb_programs")]
    public int NumberOfPrograms { get; set; }

    [JsonProperty(PropertyName = "format_name")]
    public string FormatName { get; set; }

    /// <summary>
    /// Nullable, so a missing start_time deserializes as null rather than 0; note it is decimal
    /// while Duration is double.
    /// </summary>
    [JsonProperty(PropertyName = "start_time")]
    public decimal? StartTime { get; set; }

    [JsonProperty(PropertyName = "Duration")]
    public double? Duration { get; set; }

    [JsonProperty(PropertyName = "Size")]
    public long Size { get; set; }

    [JsonProperty(PropertyName = "bit_rate")]
    public long BitRate { get; set; }

    [JsonProperty(PropertyName = "probe_score")]
    public int ProbeScore { get; set; }

    [JsonProperty(PropertyName = "tags")]
    public TagCollection Tags { get; set; }


    /// <summary>
    /// Copies every property one to one; Tags passes through the TagCollection operator.
    /// </summary>
    public static implicit operator Lib.Models.Format(Format format)
    {
        if (format == null) return null;

        return new Lib.Models.Format
        {
            BitRate = format.BitRate,
            Duration = format.Duration,
            FileName = format.FileName,
            FormatName = format.FormatName,
            NumberOfPrograms = format.NumberOfPrograms,
            NumberOfStreams = format.NumberOfStreams,
            ProbeScore = format.ProbeScore,
            Size = format.Size,
            StartTime = format.StartTime,
            Tags = format.Tags
        };
    }
}

/// <summary>
/// Text tags attached to either a format or a stream; both Format and Stream reuse this type.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class TagCollection
{
    [JsonProperty(PropertyName = "major_brand")]
    public string MajorBrand { get; set; }

    /// <summary>
    /// Typed as int, so the JSON value must convert to an integer or deserialization fails.
    /// </summary>
    [JsonProperty(PropertyName = "minor_version")]
    public int MinorVersion { get; set; }

    [JsonProperty(PropertyName = "compatible_brands")]
    public string CompatibleBrands { get; set; }

    /// <summary>
    /// Stored as plain text; no date parsing is done here.
    /// </summary>
    [JsonProperty(PropertyName = "creation_time")]
    public string CreationTime { get; set; }

    [JsonProperty(PropertyName = "Encoder")]
    public string Encoder { get; set; }

    [JsonProperty(PropertyName = "Language")]
    public string Language { get; set; }

    [JsonProperty(PropertyName = "handler_name")]
    public string HandlerName { get; set; }

    [JsonProperty(PropertyName = "TimeCode")]
    public string TimeCode { get; set; }

    /// <summary>
    /// Field-for-field copy into the library tag type, null in gives null out.
    /// </summary>
    public static implicit operator Lib.Models.TagCollection(TagCollection tagCollection)
    {
        if (tagCollection == null) return null;

        return new Lib.Models.TagCollection
        {
            MajorBrand = tagCollection.MajorBrand,
            MinorVersion = tagCollection.MinorVersion,
            CompatibleBrands = tagCollection.CompatibleBrands,
            CreationTime = tagCollection.CreationTime,
            Encoder = tagCollection.Encoder,
            Language = tagCollection.Language,
            HandlerName = tagCollection.HandlerName,
            TimeCode = tagCollection.TimeCode
        };
    }
}

/// <summary>
/// One stream's properties, covering video, audio and subtitle fields in a single flat class;
/// fields that do not apply stay at their defaults.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Stream
{
	/// <summary>
	/// Values compared against CodecType to tell the kind of stream.
	/// </summary>
	public const string VideoCodecType = "video";
	public const string AudioCodecType = "audio";
	public const string SubtitleCodecType = "subtitle";

	[JsonProperty(PropertyName = "index")]
	public int Index { get; set; }

	[JsonProperty(PropertyName = "codec_name")]
	public string CodecName { get; set; } 

	[JsonProperty(PropertyName = "profile")]
	public string Profile { get; set; }

	[JsonProperty(PropertyName = "codec_type")]
	public string CodecType { get; set; }

	[JsonProperty(PropertyName = "codec_time_base")]
	public string CodecTimeBase { get; set; }

	[JsonProperty(PropertyName = "codec_tag_string")]
	public string CodecTagString { get; set; }

	[JsonProperty(PropertyName = "codec_tag")]
	public string CodecTag { get; set; }

	[JsonProperty(PropertyName = "width")]
	public int Width { get; set; }

	[JsonProperty(PropertyName = "height")]
	public int Height { get; set; }

	[JsonProperty(PropertyName = "has_b_frames")]
	public bool HasBFrames { get; set; }

	[JsonProperty(PropertyName = "sample_fmt")]
	public string SampleFormat { get; set; }

	[JsonProperty(PropertyName = "sample_rate")]
	public int SampleRate { get; set; }

	[JsonProperty(PropertyName = "channels")]
	public short Channels { get; set; }

	[JsonProperty(PropertyName = "channel_layout")]
	public string ChannelLayout { get; set; }

	[JsonProperty(PropertyName = "bits_per_sample")]
	public int BitsPerSample { get; set; }

	[JsonProperty(PropertyName = "sample_aspect_ratio")]
	public string SampleAspectRatio { get; set; }

	[JsonProperty(PropertyName = "display_aspect_ratio")]
	public string DisplayAspectRatio { get; set; }

	[JsonProperty(PropertyName = "pix_fmt")]
	public string PixelFormat { get; set; }

	[JsonProperty(PropertyName = "level")]
	public int Level { get; set; }

	[JsonProperty(PropertyName = "color_range")]
	public string ColorRange { get; set; }

	[JsonProperty(PropertyName = "color_space")]
	public string ColorSpace { get; set; }

	/// <summary>
	/// Frame rates are kept as text; this class does no conversion into a numeric rate.
	/// </summary>
	[JsonProperty(PropertyName = "r_frame_rate")]
	public string RFrameRate { get; set; }

	[JsonProperty(PropertyName = "avg_frame_rate")]
	public string AverageFrameRate { get; set; }

	[JsonProperty(PropertyName = "time_base")]
	public string TimeBase { get; set; }

	[JsonProperty(PropertyName = "start_pts")]
	public long StartPts { get; set; }

	/// <summary>
	/// Non-nullable decimal, unlike Format.StartTime, so a missing start_time reads as 0.
	/// </summary>
	[JsonProperty(PropertyName = "start_time")]
	public decimal StartTime { get; set; }

	[JsonProperty(PropertyName = "duration_ts")]
	public long DurationTs { get; set; }

	[JsonProperty(PropertyName = "duration")]
	public double Duration { get; set; }

	[JsonProperty(PropertyName = "bit_rate")]
	public long BitRate { get; set; }

	[JsonProperty(PropertyName = "nb_frames")]
	public long NumberOfFrames { get; set; }

	[JsonProperty(PropertyName = "tags")]
	public TagCollection Tags { get; set; }

    /// <summary>
    /// Copies every serialized property across; Tags is converted through the TagCollection
    /// operator, and a null stream yields null.
    /// </summary>
    public static implicit operator Lib.Models.Stream(Stream stream)
    {
        //map from stream to lib.models.stream
        if (stream is null) return null;
        
        
        return new Lib.Models.Stream()
        {
            AverageFrameRate = stream.AverageFrameRate,
            BitRate = stream.BitRate,
            BitsPerSample = stream.BitsPerSample,
            ChannelLayout = stream.ChannelLayout,
            Channels = stream.Channels,
            CodecName = stream.CodecName,
            CodecTag = stream.CodecTag,
            CodecTagString = stream.CodecTagString,
            CodecTimeBase = stream.CodecTimeBase,
            CodecType = stream.CodecType,
            Index = stream.Index,
            Width = stream.Width,
            Duration = stream.Duration,
            Tags = stream.Tags,
            StartTime = stream.StartTime,
            DisplayAspectRatio = stream.DisplayAspectRatio,
            Height = stream.Height,
            ColorRange = stream.ColorRange,
            ColorSpace = stream.ColorSpace,
            DurationTs = stream.DurationTs,
            HasBFrames = stream.HasBFrames,
            Level = stream.Level,
            NumberOfFrames = stream.NumberOfFrames,
            PixelFormat = stream.PixelFormat,
            Profile = stream.Profile,
            RFrameRate = stream.RFrameRate,
            SampleAspectRatio = stream.SampleAspectRatio,
            SampleFormat = stream.SampleFormat,
            SampleRate = stream.SampleRate,
            StartPts = stream.StartPts,
            TimeBase = stream.TimeBase
        };
    }
}

/// <summary>
/// Abstract base for report assets that come from an input file, adding two image paths to what
/// ReportAsset already carries.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class FileInputReportAsset : ReportAsset
{
    [JsonProperty(PropertyName = "PlayButtonImageFilePath")]
    public string PlayButtonImageFilePath { get; set; }

    [JsonProperty(PropertyName = "PreviewImageFilePath")]
    public string PreviewImageFilePath { get; set; }
}

/// <summary>
/// A single frame position, identified by id, timing and byte offset.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Frame
{
	/// <summary>
	/// Value of FrameType that marks a key frame.
	/// </summary>
	public const string KeyFrameType = "I";

	[JsonProperty("FrameId")]
	public long FrameId { get; set; }

	/// <summary>
	/// Nullable, so frames without a computed position serialize it as null.
	/// </summary>
	[JsonProperty("AdjustedTimePosition")]
	public double? AdjustedTimePosition { get; set; }

	[JsonProperty("Pts")]
	public long? Pts { get; set; }

	[JsonProperty("BytePosition")]
	public long BytePosition { get; set; }

	/// <summary>
	/// Nullable beside the required BytePosition, so a frame may have no recorded original offset.
	/// </summary>
	[JsonProperty("OriginalBytePosition")]
	public long? OriginalBytePosition { get; set; }

	[JsonProperty("FrameType")]
	public string FrameType { get; set; }

	[JsonProperty("Index")]
	public int Index { get; set; }


    [JsonProperty("Timestamp")]
    public DateTime? Timestamp { get; set; }

    [JsonProperty("StreamIndex")]
	public int StreamIndex { get; set; }

    /// <summary>
    /// Straight copy into the library frame type; null in gives null out.
    /// </summary>
    public static implicit operator Lib.Models.Framing.Frame(Frame frame)
    {

        if (frame == null)
            return null;


        return new Lib.Models.Framing.Frame
        {
            FrameId = frame.FrameId,
            AdjustedTimePosition = frame.AdjustedTimePosition,
            Pts = frame.Pts,
            BytePosition = frame.BytePosition,
            OriginalBytePosition = frame.OriginalBytePosition,
            FrameType = frame.FrameType,
            Index = frame.Index,
            Timestamp = frame.Timestamp,
            StreamIndex = frame.StreamIndex
        };
    }
}

/// <summary>
/// A mark-in point kept as the preceding key frame plus the frame actually marked.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class MarkInFrame
{
    [JsonProperty(PropertyName = "KeyFrame")]
    public Frame KeyFrame { get; set; }

    [JsonProperty(PropertyName = "MarkedFrame")]
    public Frame MarkedFrame { get; set; }

    /// <summary>
    /// The distance from the key frame to the target frame
    /// </summary>
    [JsonProperty(PropertyName = "DistanceToTargetFrame")]
    public int DistanceToTargetFrame { get; set; }

    /// <summary>
    /// Passes the three values to the library constructor by position, converting both frames
    /// through the Frame operator, so the argument order must match that constructor.
    /// </summary>
    public static implicit operator Lib.Models.MarkInFrame(MarkInFrame frame)
    {
        if (frame == null)
            return null;


        return new Lib.Models.MarkInFrame(frame.KeyFrame, frame.MarkedFrame, frame.DistanceToTargetFrame);
    }
}

/// <summary>
/// Per-input user settings; with no JsonObject attribute Newtonsoft falls back to its default and
/// serializes every public property.
/// </summary>
public class ProjectInputItemSettings
{
    /// <summary>
    /// the input file name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Held as a string here, whereas FfmpegMetadata stores the loaded codec as ForceInputCodec.
    /// </summary>
    public string ForceInputVideoCodec { get; set; }

    public double FrameRate { get; set; }

    /// <summary>
    /// Starts collapsed; the initializer equals the bool default.
    /// </summary>
    public bool IsExpanded { get; set; } = false;
}

/// <summary>
/// Wraps a single untyped value for serialization.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class ProjectItem
{
    /// <summary>
    /// Declared as object, so without type name handling Newtonsoft reads a JSON object back as a
    /// JObject, not the type originally stored.
    /// </summary>
    [JsonProperty(PropertyName = "Value")]
    public object Value { get; set; }

}

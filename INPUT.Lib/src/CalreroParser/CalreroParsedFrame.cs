/*
 * Holds what the parser records about one frame: its kind, byte position, timestamps, GPS and
 * audio details, and a link to the frame before it. Some properties are worked out again on every
 * read from FrameTypeDisplay. WriteInsertBytes lets the frame's matched rule write extra bytes to
 * an output stream.
 */
using Stream = System.IO.Stream;
using JetBrains.Annotations;
using Norderio.Ffmpeg;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Wave;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace INPUT.Lib.CalreroParser;

[PublicAPI]
public partial class CalreroParsedFrame
{
    [JsonIgnore]
    public FormatBuilderRule? FrameIndicator { get; set; }

    /// <summary>
    /// Unknown is -1, and the segment type calculation maps it to neither Video nor Audio.
    /// </summary>
    public FrameTypes FrameType { get; set; } = FrameTypes.Unknown;

    public long Pts { get; set; } = Constants.NoPtsValue;

    /// <summary>
    /// Asks the matched rule's insert function for bytes, passing it the input stream and this
    /// frame, and writes them to output. Returns the number of bytes written, or 0 when there is no
    /// rule or the function returns nothing.
    /// </summary>
    public int WriteInsertBytes(Stream stream, Stream output)
    {
        var data = FrameIndicator?.InsertBytesFunction.Invoke.Invoke(stream, this) ?? [];
        if (data.Length <= 0)
            return 0;

        output.Write(data);
        return data.Length;
    }

    public long BytePosition { get; set; }

    public string FrameTypeDisplay { get; set; } = null!;

    public string FrameTypeShort => FrameType.ToShortFrameType();

    [GeneratedRegex("^[IPB]Partial", RegexOptions.IgnoreCase | RegexOptions.Compiled)]
    private static partial Regex IsPartialPattern();

    /// <summary>
    /// True when the display name starts with I, P or B followed by Partial, in any case, so
    /// "pPartial" matches. A null display name counts as not partial.
    /// </summary>
    public bool IsPartial => IsPartialPattern().IsMatch(FrameTypeDisplay ?? string.Empty);
    public int Index { get; set; }
    public int IFrameIndex { get; set; }
    public int StreamIndex { get; set; }
    public DateTime? Timestamp { get; set; }
    public long? OriginalOffset { get; set; }
    public TimestampedGpsLocation? GpsFrame { get; set; }
    public GpsMergeMethod GpsMergeMethod { get; set; }

    [JsonIgnore]
    public CalreroParsedFrame? PreviousFrame { get; set; }

    public long? NextFrameSearchStart { get; set; }
    public long? StartOfVideo { get; set; }
    public long? EndOfVideo { get; set; }
    public string? ChannelName { get; set; }

    public double? FrameRate { get; set; }
    public uint? FrameLength { get; set; }

    [GeneratedRegex(@"A_(?<extension>[a-zA-Z]{3}).*", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex IsAudioFramePattern();
    /// <summary>
    /// Rebuilt on every read. A display name containing A_ plus three letters, such as "A_aac",
    /// gives AudioData("aac"); any other name gives null.
    /// </summary>
    public AudioData? AudioData
    {
        get
        {
            var res = IsAudioFramePattern().Match(FrameTypeDisplay);
            return !res.Success ? null : new AudioData(res.Groups["extension"].Value);
        }
    }

    public WavHeader? WavHeaderData { get; set; }

    public enum FrameTypes
    {
        Unknown = -1,
        Reference,
        NonReference,
        Audio,
        NonReferenceE0,
        NonReferenceSpecialNal,
        NonReferenceNonPFrame,
        NonReferenceBFrame,
        Gps,
        // Names some parsers use for the same kinds: an I-frame is a reference (key) frame and a
        // P-frame a non-reference one. Carving keeps video from the first reference frame on.
        I = Reference,
        P = NonReference,
        Video = Reference,
        Other = Reference,
    }
}

/*
 * Metadata for one recorded stream. Typed properties read named members of the wrapped class
 * record, and several of them derive a fallback value. Frames holds the offset and size table that
 * VisionIndex.ParseStreams attaches with a with-expression. Every property read performs a fresh
 * lookup, so no value is cached.
 */
using System.Globalization;
using System.Text;
using Norderio.Ffmpeg.native.avcodec;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

#pragma warning disable CA1812
internal record VisionStream : VisionMetadataBase
{
    /// <summary>
    /// Each entry is a frame's byte offset and size as read from the index; the list stays empty
    /// until one is attached.
    /// </summary>
    public List<(long offset, int size)> Frames { get; init; } = [];

    public int? NativeContainerVideoIndex => Int32("||Native Container Video Index||");

    public int? NativeContainerAudioIndex => Int32("||Native Container Audio Index||");

    public int? Index => Int32("index");

    public int? ResolutionX => Int32("Resolution x");

    public int? ResolutionY => Int32("Resolution y");

    public string? StreamType => String("stream type");

    public int? AverageBytesPerSecond => Int32("average bytes per second");

    public short? BitsPerSample => Int16("bits per sample");

    public short? BlockAlign => Int16("block align");

    public short? Channels => Int16("channels");

    public int? SamplesPerSecond => Int32("samples per second");

    public int? StreamIndex => Int32("stream index");

    public string? Encoding => String("encoding");

    public double? FramesPerSecond => Double("frames per second");

    public string? SourceVehicleName => String("source vehicle name");

    public string? SourceDvrName => String("source dvr name");

    /// <summary>
    /// Uses a non-empty 'source dvr name' first, then a non-negative Index as invariant text, and
    /// otherwise null. For example, an empty name with index 3 gives "3", while a missing name with
    /// index -1 gives null.
    /// </summary>
    public string? ChannelName => String("source dvr name") is { Length: > 0 } dvrName ?
        dvrName :
        Index is >= 0 and var index ?
            index.ToString(CultureInfo.InvariantCulture) :
            null;

    /// <summary>
    /// -1 when the record has no Int32 index member.
    /// </summary>
    public int ChannelNumber => Index ?? -1;

    public byte[]? PreFrame
    {
        get
        {
            if (!Record.HasMember("pre frame"))
                return null;

            // The member must be an array record; the true argument allows null elements, and the
            // result is null unless the array materializes as byte[].
            var array = Record.GetArrayRecord("pre frame")?.GetArray(typeof(byte[]), true);
            return array as byte[];
        }
    }

    /// <summary>
    /// The raw value's text is parsed as an AVCodecID name or number. Numeric text parses even when
    /// no named member has that value, and text that cannot be parsed gives null.
    /// </summary>
    internal AVCodecID? Codec =>
        Record.HasMember("codec id") &&
        Record.GetRawValue("codec id")?.ToString() is { } idRaw &&
        Enum.TryParse<AVCodecID>(idRaw, out var id) ?
            id :
            null;

    public WavFormat WaveFormat
    {
        get
        {
            // Matching ignores case, and a missing or unrecognized encoding falls back to Pcm.
            return String("encoding")?.ToUpperInvariant() switch
            {
                "PCM" => WavFormat.Pcm,
                "A LAW" => WavFormat.Alaw,
                "MU LAW" => WavFormat.Mulaw,
                "G726" => WavFormat.G726,
                _ => WavFormat.Pcm
            };
        }
    }

    public CalreroParsedSegmentType SegmentType
    {
        get
        {
            // Matching ignores case, and a missing or unknown stream type maps to None.
            return StreamType?.ToUpperInvariant() switch
            {
                "VIDEO" => CalreroParsedSegmentType.Video,
                "AUDIO" => CalreroParsedSegmentType.Audio,
                "IMAGE" => CalreroParsedSegmentType.Image,
                _ => CalreroParsedSegmentType.None
            };
        }
    }

    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("VisionStream");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        // Frames and PreFrame print their type names rather than their contents, because List and
        // arrays do not override ToString.
        builder.Append("Frames = ");
        builder.Append(Frames);
        builder.Append(", NativeContainerVideoIndex = ");
        builder.Append(NativeContainerVideoIndex);
        builder.Append(", NativeContainerAudioIndex = ");
        builder.Append(NativeContainerAudioIndex);
        builder.Append(", Index = ");
        builder.Append(Index);
        builder.Append(", ResolutionX = ");
        builder.Append(ResolutionX);
        builder.Append(", ResolutionY = ");
        builder.Append(ResolutionY);
        builder.Append(", StreamType = ");
        builder.Append(StreamType);
        builder.Append(", AverageBytesPerSecond = ");
        builder.Append(AverageBytesPerSecond);
        builder.Append(", BitsPerSample = ");
        builder.Append(BitsPerSample);
        builder.Append(", BlockAlign = ");
        builder.Append(BlockAlign);
        builder.Append(", Channels = ");
        builder.Append(Channels);
        builder.Append(", SamplesPerSecond = ");
        builder.Append(SamplesPerSecond);
        builder.Append(", StreamIndex = ");
        builder.Append(StreamIndex);
        builder.Append(", Encoding = ");
        builder.Append(Encoding);
        builder.Append(", FramesPerSecond = ");
        builder.Append(FramesPerSecond);
        builder.Append(", SourceVehicleName = ");
        builder.Append(SourceVehicleName);
        builder.Append(", SourceDvrName = ");
        builder.Append(SourceDvrName);
        builder.Append(", ChannelName = ");
        builder.Append(ChannelName);
        builder.Append(", ChannelNumber = ");
        builder.Append(ChannelNumber);
        builder.Append(", PreFrame = ");
        builder.Append(PreFrame);
        builder.Append(", WaveFormat = ");
        builder.Append(WaveFormat);
        builder.Append(", SegmentType = ");
        builder.Append(SegmentType);
        return true;
    }

    /// <summary>
    /// Frames is hashed and compared by list reference, so two streams are equal only if they share
    /// the same list instance as well as matching Records.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() * -1521134295 + EqualityComparer<List<(long offset, int size)>>.Default.GetHashCode(Frames);

    public virtual bool Equals(VisionStream? other) => (object)this == other || base.Equals(other) && EqualityComparer<List<(long offset, int size)>>.Default.Equals(Frames, other.Frames);

    /// <summary>
    /// Copies made with a with-expression share the original Frames list unless a new one is
    /// supplied.
    /// </summary>
    protected VisionStream(VisionStream original) : base(original) => Frames = original.Frames;

    public VisionStream() { }
}

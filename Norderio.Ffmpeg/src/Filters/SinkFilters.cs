/*
 * Builds the buffersink end of a filter graph from a stream's codec parameters. The implicit
 * conversions take a media stream or its codec parameters and choose a sink by codec type. Video
 * starts from the shared YUV420P instance and replaces its pixel format. Audio creates a new audio
 * sink from the sample rate, format and layout. Other types give null. The video sink emits one
 * pixel_formats argument. Its name defaults to out and is part of equality and hashing.
 */
using System.Text;

using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

public abstract record BufferSinkFilter : FilterSpecBase
{
    /// <summary>
    /// Shared default video sink. Conversions derive from it with `with`, so the shared instance
    /// itself never changes.
    /// </summary>
    public static VideoBufferSinkFilter Video { get; } = new VideoBufferSinkFilter(PixelFormat.YUV420P);

    /// <summary>
    /// Default sink name, settable through init.
    /// </summary>
    private readonly string name = "out";

    protected override Type EqualityContract => typeof(BufferSinkFilter);

    public override string Name
    {
        get => name;
        init => name = value;
    }

    /// <summary>
    /// Converts by way of the stream's CodecParameters, which uses the conversion below.
    /// </summary>
    public static implicit operator BufferSinkFilter?(MediaStream stream) => stream.CodecParameters;
    /// <summary>
    /// A video stream whose Format value is, say, YUV420P becomes a copy of Video with that pixel
    /// format. Audio copies the sample rate, the format cast to SampleFormat, and the layout. Any
    /// other codec type returns null, so callers must handle a missing sink.
    /// </summary>
    public static implicit operator BufferSinkFilter?(CodecParameters parameters) => parameters.CodecType switch
    {
        MediaType.Video => Video with { PixelFormat = (PixelFormat) parameters.Format },
        MediaType.Audio => new AudioBufferSinkFilter
        {
            SampleRate = parameters.SampleRate,
            SampleFormat = (SampleFormat) parameters.Format,
            ChannelLayout = parameters.Layout
        },
        _ => null
    };

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    /// <summary>
    /// The base hash is combined with the name, so two sinks that differ only by name hash
    /// differently.
    /// </summary>
    public override int GetHashCode()
    {
        return unchecked(base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name));
    }

    public virtual bool Equals(BufferSinkFilter? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other)
            && EqualityComparer<string>.Default.Equals(name, other.name);
    }

    /// <summary>
    /// Protected, so only derived sinks can be created.
    /// </summary>
    protected BufferSinkFilter()
    {
    }

    protected BufferSinkFilter(BufferSinkFilter original) : base(original)
    {
        name = original.name;
    }
}

public record VideoBufferSinkFilter : BufferSinkFilter
{
    private readonly PixelFormat pixelFormat;
    private readonly MediaTypes inputs = MediaTypes.Video;
    /// <summary>
    /// The sink reports Unknown for its outputs, while its input is video.
    /// </summary>
    private readonly MediaTypes outputs = MediaTypes.Unknown;
    private readonly string filter = "buffersink";

    public VideoBufferSinkFilter(PixelFormat PixelFormat)
    {
        this.pixelFormat = PixelFormat;
    }

    protected override Type EqualityContract => typeof(VideoBufferSinkFilter);

    public PixelFormat PixelFormat
    {
        get => pixelFormat;
        init => pixelFormat = value;
    }

    public override MediaTypes Inputs => inputs;
    public override MediaTypes Outputs => outputs;
    public override string Filter => filter;

    protected override IEnumerable<string> Arguments()
    {
        // A None pixel format falls back to YUV420P, so the argument always names a concrete
        // format.
        PixelFormat format = PixelFormat is PixelFormat.None ? PixelFormat.YUV420P : PixelFormat;
        // Produces the buffersink's single option, for example pixel_formats=yuv420p.
        return [$"pixel_formats={format.GetName()}"];
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("PixelFormat = ");
        builder.Append(PixelFormat);
        return true;
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        // Folds the pixel format, inputs, outputs and filter name into the base hash, which
        // already includes the sink name.
        hash = unchecked(hash * -1521134295 + EqualityComparer<PixelFormat>.Default.GetHashCode(pixelFormat));
        hash = unchecked(hash * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs));
        hash = unchecked(hash * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(outputs));
        hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter));
        return hash;
    }

    public virtual bool Equals(VideoBufferSinkFilter? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other)
            && EqualityComparer<PixelFormat>.Default.Equals(pixelFormat, other.pixelFormat)
            && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs)
            && EqualityComparer<MediaTypes>.Default.Equals(outputs, other.outputs)
            && EqualityComparer<string>.Default.Equals(filter, other.filter);
    }

    /// <summary>
    /// Copy constructor for `with`. The base copy carries the name, and this one adds the pixel
    /// format and the fixed fields.
    /// </summary>
    protected VideoBufferSinkFilter(VideoBufferSinkFilter original) : base(original)
    {
        pixelFormat = original.pixelFormat;
        inputs = original.inputs;
        outputs = original.outputs;
        filter = original.filter;
    }

    /// <summary>
    /// Lets a sink be deconstructed into its pixel format.
    /// </summary>
    public void Deconstruct(out PixelFormat PixelFormat)
    {
        PixelFormat = this.PixelFormat;
    }
}

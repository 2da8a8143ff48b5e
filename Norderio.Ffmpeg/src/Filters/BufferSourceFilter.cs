/*
 * Builds the arguments for the FFmpeg buffer or abuffer source filter, the node that feeds frames
 * into a filter graph. A media type converts to one of two shared prototypes, video or audio, and
 * the stream, codec parameter and codec conversions all pass through that mapping. The stream and
 * source paths then copy the time base in with a record with expression, so the shared prototypes
 * stay unchanged. A media type that is neither video nor audio gives null, and null is returned as
 * is.
 */
using System.Diagnostics.CodeAnalysis;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

[SuppressMessage("ReSharper", "RedundantVerbatimStringPrefix")]
[SuppressMessage("ReSharper", "RedundantRecordTypeMemberModifier")]
public abstract record BufferSourceFilter : FilterSpecBase
{
    public override string Name { get; init; } = "";
    /// <summary>
    /// This default applies only when no stream or source supplies a time base.
    /// </summary>
    public Rational TimeBase { get; init; } = new Rational {Num = 1, Den = 2400000};
    public int Width { get; init; }
    public int Height { get; init; }
    public PixelFormat PixelFormat { get; init; }
    public Rational AspectRatio { get; init; } = new Rational {Num = 1, Den = 1};
    public ColorSpace ColorSpace { get; init; } = ColorSpace.Unspecified;
    public ColorRange ColorRange { get; init; }
    public int SampleRate { get; init; }
    public SampleFormat SampleFormat { get; init; }
    public ChannelLayout ChannelLayout { get; init; }

    public static BufferSourceFilter FromSource(IFrameSource source, string? name = null)
    {
        BufferSourceFilter filter = source.Type;
        // The null check keeps the with expression away from a null result.
        if (filter is not null)
            return filter with {TimeBase = source.TimeBase, Name = name ?? filter.Name};

        return filter;
    }

    public static implicit operator BufferSourceFilter(MediaStream stream)
    {
        BufferSourceFilter filter = stream.CodecParameters;
        if (filter is not null) return filter with {TimeBase = stream.TimeBase};
        return filter;
    }

    public static implicit operator BufferSourceFilter(CodecParameters parameters) =>
        (BufferSourceFilter) parameters.CodecType;

    public static implicit operator BufferSourceFilter(Codec.Codec codec) => (BufferSourceFilter) codec.Type;

    public static implicit operator BufferSourceFilter(MediaType type) => type switch
    {
        MediaType.Video => Video,
        MediaType.Audio => Audio,
        _ => null
    };

    /// <summary>
    /// Every conversion starts from one of these two instances, and with creates a changed copy.
    /// </summary>
    public static BufferSourceFilter Video { get; } = new VideoBufferSourceFilter();
    public static BufferSourceFilter Audio { get; } = new AudioBufferSourceFilter();

    private record VideoBufferSourceFilter : BufferSourceFilter
    {
        public VideoBufferSourceFilter()
        {
            // Gives a video size of 640x480 unless the caller overrides it.
            Width = 640;
            Height = 480;
        }

        public override MediaTypes Inputs { get; } = MediaTypes.Unknown;
        public override MediaTypes Outputs { get; } = MediaTypes.Video;
        public override string Filter { get; } = "buffer";

        protected override IEnumerable<string> Arguments()
        {
            yield return $"video_size={Width}x{Height}";
            yield return $"pix_fmt={PixelFormat.GetName()}";
            yield return $"time_base={TimeBase.Num}/{TimeBase.Den}";
            yield return $"pixel_aspect={AspectRatio.Num}/{AspectRatio.Den}";

            // Color space and range are written only when set, as numeric enum values.
            if (ColorSpace != ColorSpace.Unspecified)
                yield return $"colorspace={(uint) ColorSpace}";
            if (ColorRange != ColorRange.Unspecified)
                yield return $"range={(uint) ColorRange}";
        }
    }

    private record AudioBufferSourceFilter : BufferSourceFilter
    {
        public override MediaTypes Inputs { get; } = MediaTypes.Unknown;
        public override MediaTypes Outputs { get; } = MediaTypes.Audio;
        public override string Filter { get; } = "abuffer";

        protected override IEnumerable<string> Arguments()
        {
            yield return $"time_base={TimeBase.Num}/{TimeBase.Den}";
            yield return $"sample_rate={SampleRate}";
            yield return $"sample_fmt={SampleFormat.GetName()}";
            // If the channel order is unspecified, only the count is written, for example
            // channels=2.
            yield return ChannelLayout.Order == ChannelOrder.Unspecified
                ? $"channels={ChannelLayout.Channels}"
                : $"channel_layout={ChannelLayout}";
        }
    }
}

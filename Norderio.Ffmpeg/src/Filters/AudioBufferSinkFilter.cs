using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using System;
using System.Collections.Generic;

namespace Norderio.Ffmpeg.Filters;

public record AudioBufferSinkFilter : BufferSinkFilter
{
    private readonly MediaTypes sc;
    private readonly MediaTypes se;
    private readonly string sf;
    private readonly int sg;
    private readonly SampleFormat sh;
    private readonly ChannelLayout si;

    protected override Type EqualityContract
    {
        get
        {
            return typeof(AudioBufferSinkFilter);
        }
    }

    public override MediaTypes Inputs
    {
        get
        {
            return sc;
        }
    }

    public override MediaTypes Outputs
    {
        get
        {
            return se;
        }
    }

    public override string Filter
    {
        get
        {
            return sf;
        }
    }

    public int SampleRate
    {
        get
        {
            return sg;
        }
        init
        {
            sg = value;
        }
    }

    public SampleFormat SampleFormat
    {
        get
        {
            return sh;
        }
        init
        {
            sh = value;
        }
    }

    public ChannelLayout ChannelLayout
    {
        get
        {
            return si;
        }
        init
        {
            si = value;
        }
    }

    /// <summary>
    /// Builds the option strings for FFmpeg's abuffersink filter, which fix the sample format,
    /// channel layout and sample rate the chain must deliver.
    /// </summary>
    protected override unsafe IEnumerable<string> Arguments()
    {
        // Stays default when the layout already has an order, and is then never read.
        AVChannelLayout val = default(AVChannelLayout);
        ChannelLayout channelLayout = ChannelLayout;
        // A layout with no defined channel order is replaced by FFmpeg's default layout for the
        // same channel count, so the filter receives a concrete layout rather than a bare count.
        if (channelLayout.Order == ChannelOrder.Unspecified)
        {
            C.av_channel_layout_default(&val, channelLayout.Channels);
            channelLayout = (ChannelLayout)val;
        }
        return
        [
            "sample_formats=" + SampleFormat.GetName(),
            $"channel_layouts={channelLayout}",
            $"samplerates={SampleRate}"
        ];
    }

    public override int GetHashCode()
    {
        // Uses the same field set as Equals, so two filters that compare equal also hash equal.
        return (((((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(sc)) * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(se)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(sf)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(sg)) * -1521134295 + EqualityComparer<SampleFormat>.Default.GetHashCode(sh)) * -1521134295 + EqualityComparer<ChannelLayout>.Default.GetHashCode(si);
    }

    public virtual bool Equals(AudioBufferSinkFilter? other)
    {
        // Reference equality short-circuits to true; a null other reaches base.Equals, which fails
        // before any of its fields are read.
        if ((object)this != other)
        {
            if (base.Equals(other) && EqualityComparer<MediaTypes>.Default.Equals(sc, other.sc) && EqualityComparer<MediaTypes>.Default.Equals(se, other.se) && EqualityComparer<string>.Default.Equals(sf, other.sf) && EqualityComparer<int>.Default.Equals(sg, other.sg) && EqualityComparer<SampleFormat>.Default.Equals(sh, other.sh))
            {
                return EqualityComparer<ChannelLayout>.Default.Equals(si, other.si);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copy constructor used by record "with" expressions; every backing field is copied, including
    /// the input and output media types and the filter name.
    /// </summary>
    protected AudioBufferSinkFilter(AudioBufferSinkFilter original)
        : base(original)
    {
        sc = original.sc;
        se = original.se;
        sg = original.sg;
        si = original.si;
        sf = original.sf;
        sh = original.sh;
    }

    public AudioBufferSinkFilter()
    {
        // This sink accepts audio and has no typed output, being the end of the chain.
        sc = MediaTypes.Audio;
        se = MediaTypes.Unknown;
        sf = "abuffersink";
    }
}

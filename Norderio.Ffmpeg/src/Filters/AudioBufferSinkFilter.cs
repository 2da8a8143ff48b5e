/*
 * Describes an audio sink node for a filter graph: the input kind is fixed to audio, the output
 * kind is unknown, and the filter name is "abuffersink". Callers set the sample rate, sample
 * format and channel layout through init properties. Arguments turns those three settings into
 * key=value strings for the filter. Value equality and hashing cover every field.
 */
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using System;
using System.Collections.Generic;

namespace Norderio.Ffmpeg.Filters;

public record AudioBufferSinkFilter : BufferSinkFilter
{
    private readonly MediaTypes inputs;
    private readonly MediaTypes outputs;
    private readonly string filter;
    private readonly int sampleRate;
    private readonly SampleFormat sampleFormat;
    private readonly ChannelLayout layout;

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
            return inputs;
        }
    }

    public override MediaTypes Outputs
    {
        get
        {
            return outputs;
        }
    }

    public override string Filter
    {
        get
        {
            return filter;
        }
    }

    public int SampleRate
    {
        get
        {
            return sampleRate;
        }
        init
        {
            sampleRate = value;
        }
    }

    public SampleFormat SampleFormat
    {
        get
        {
            return sampleFormat;
        }
        init
        {
            sampleFormat = value;
        }
    }

    public ChannelLayout ChannelLayout
    {
        get
        {
            return layout;
        }
        init
        {
            layout = value;
        }
    }

    protected override unsafe IEnumerable<string> Arguments()
    {
        // Zeroed native struct that receives a filled-in layout only when the configured one has
        // no channel order.
        AVChannelLayout val = default(AVChannelLayout);
        ChannelLayout channelLayout = ChannelLayout;
        // A layout known only by its channel count gets the library's default layout for that
        // count, so the argument names concrete channels instead of just a number.
        if (channelLayout.Order == ChannelOrder.Unspecified)
        {
            C.av_channel_layout_default(&val, channelLayout.Channels);
            channelLayout = (ChannelLayout)val;
        }
        // Each setting becomes one "key=value" string. A SampleRate that was never set renders as
        // "samplerates=0".
        return
        [
            "sample_formats=" + SampleFormat.GetName(),
            $"channel_layouts={channelLayout}",
            $"samplerates={SampleRate}"
        ];
    }

    public override int GetHashCode()
    {
        // Folds the base hash and then each field, in the same order Equals compares them, so
        // records that compare equal also hash equal.
        return (((((base.GetHashCode() * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(inputs)) * -1521134295 + EqualityComparer<MediaTypes>.Default.GetHashCode(outputs)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(filter)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(sampleRate)) * -1521134295 + EqualityComparer<SampleFormat>.Default.GetHashCode(sampleFormat)) * -1521134295 + EqualityComparer<ChannelLayout>.Default.GetHashCode(layout);
    }

    public virtual bool Equals(AudioBufferSinkFilter? other)
    {
        // Same reference returns true at once. Otherwise the base check runs before any of other's
        // fields are read.
        if ((object)this != other)
        {
            if (base.Equals(other) && EqualityComparer<MediaTypes>.Default.Equals(inputs, other.inputs) && EqualityComparer<MediaTypes>.Default.Equals(outputs, other.outputs) && EqualityComparer<string>.Default.Equals(filter, other.filter) && EqualityComparer<int>.Default.Equals(sampleRate, other.sampleRate) && EqualityComparer<SampleFormat>.Default.Equals(sampleFormat, other.sampleFormat))
            {
                return EqualityComparer<ChannelLayout>.Default.Equals(layout, other.layout);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copies every field, including the fixed filter name and media kinds, so a copy made with a
    /// with-expression keeps them.
    /// </summary>
    protected AudioBufferSinkFilter(AudioBufferSinkFilter original)
        : base(original)
    {
        inputs = original.inputs;
        outputs = original.outputs;
        sampleRate = original.sampleRate;
        layout = original.layout;
        filter = original.filter;
        sampleFormat = original.sampleFormat;
    }

    /// <summary>
    /// The sample settings keep their default values until they are given through init.
    /// </summary>
    public AudioBufferSinkFilter()
    {
        inputs = MediaTypes.Audio;
        outputs = MediaTypes.Unknown;
        filter = "abuffersink";
    }
}

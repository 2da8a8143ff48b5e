/*
 * Wraps a pointer to a native AVFrame in a readonly struct. Every property reads or writes the
 * native fields directly, so all copies of a Frame see and change the same frame. The
 * parameterless constructor allocates the frame with av_frame_alloc, and Free or Dispose releases
 * it with av_frame_free. MoveRef hands the frame's contents to a fresh allocation. RescaleTS
 * converts the timestamps between time bases and skips those left unset. Equality and hashing look
 * only at the pointer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Norderio.Ffmpeg.Codec;
using static Norderio.Ffmpeg.Codec.Packet;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Collections;

namespace Norderio.Ffmpeg.Util;

public readonly partial struct Frame : IDisposable, IEquatable<Frame>
{
    /// <summary>
    /// The only state the struct holds. A default Frame has zero here, and every property except
    /// Opaque then dereferences a null native pointer.
    /// </summary>
    private readonly nint pointer;
    private nint Pointer { get => pointer; init => pointer = value; }

    internal unsafe AVFrame* Native => (AVFrame*)Pointer;

    public unsafe PictureType PictureType => (PictureType)Native->pict_type;
    public bool IsKeyFrame => Flags.HasFlag(FrameFlags.Key);
    public bool IsInterlaced => Flags.HasFlag(FrameFlags.Interlaced);
    public bool IsTopFieldFirst => Flags.HasFlag(FrameFlags.TopFieldFirst);
    /// <summary>
    /// Passes the address of the frame's metadata pointer field rather than its current value. Each
    /// read builds a new wrapper over that same slot.
    /// </summary>
    public unsafe Dictionary Metadata => new(&Native->metadata);

    /// <summary>
    /// A ref view of the native int, reinterpreted as FrameFlags, so frame.Flags |= FrameFlags.Key
    /// writes straight into native memory. IsKeyFrame, IsInterlaced and IsTopFieldFirst all test
    /// bits of this value.
    /// </summary>
    public unsafe ref FrameFlags Flags => ref Unsafe.As<int, FrameFlags>(ref Native->flags);


    /// <summary>
    /// DTS copied from the AVPacket that triggered returning this frame.
    /// </summary>
    public unsafe long Dts
    {
        get => Native->pkt_dts;
        set => Native->pkt_dts = value;
    }

    public unsafe long Duration
    {
        get => Native->duration;
        set => Native->duration = value;
    }

    /// <summary>
    /// The only property that checks for a null frame. Position and PacketSize read it and report 0
    /// when it has no value.
    /// </summary>
    public unsafe PacketInfo? Opaque => Native is null ? null : PacketInfo.ToInfo(Native->opaque_ref);
    public long Position => Opaque.HasValue ? Opaque.GetValueOrDefault().Position : 0;
    public long PacketSize => Opaque.HasValue ? Opaque.GetValueOrDefault().Size : 0;


    /// <summary>
    /// Presentation timestamp in time_base units (time when frame should be shown to user).
    /// </summary>
    public unsafe long Pts
    {
        get => Native->pts;
        set => Native->pts = value;
    }

    /// <summary>
    /// Frame timestamp estimated using various heuristics, in stream time base.
    /// </summary>
    public unsafe long BestEffortTimestamp
    {
        get => Native->best_effort_timestamp;
        set => Native->best_effort_timestamp = value;
    }
    

    public unsafe int Width => Native->width;
    public unsafe int Height => Native->height;
    public unsafe int Format => Native->format;
    /// <summary>
    /// Format is a pixel format for video frames and a sample format for audio frames. PixelFormat
    /// and SampleFormat both reinterpret it, so only the one that matches the frame's media type is
    /// meaningful.
    /// </summary>
    public PixelFormat PixelFormat => (PixelFormat)Format;
    public string PixelFormatName => PixelFormat.GetName();
    public SampleFormat SampleFormat => (SampleFormat)Format;
    public string SampleFormatName => ((SampleFormat)Format).GetName();
    public unsafe int RepeatPicture => Native->repeat_pict;
    public unsafe int NumberSamples => Native->nb_samples;
    public unsafe int SampleRate => Native->sample_rate;
    public unsafe ChannelLayout ChannelLayout => (ChannelLayout)Native->ch_layout;
    public unsafe ColorRange ColorRange => (ColorRange)Native->color_range;
    public unsafe ColorSpace ColorSpace => (ColorSpace)Native->colorspace;
    public unsafe ColorPrimaries ColorPrimaries => (ColorPrimaries)Native->color_primaries;
    public unsafe ColorTransferCharacteristic ColorTrc => (ColorTransferCharacteristic)Native->color_trc;
    public unsafe ChromaLocation ChromaLocation => (ChromaLocation)Native->chroma_location;

    
    /// <summary>
    /// Allocates a new native frame that the caller owns and must release with Free or Dispose.
    /// </summary>
    public unsafe Frame()
        : this(C.av_frame_alloc())
    {
        
    }
    
    /// <summary>
    /// Copies only the pointer: the new Frame refers to the same native frame, so freeing either
    /// one invalidates both.
    /// </summary>
    public unsafe Frame(in Frame frame)
        : this(frame.Native)
    {
        
    }

    internal unsafe Frame(AVFrame* frame)
    {
        Pointer = (nint)frame;
    }
    
    

    
    /// <summary>
    /// Allocates a new frame and moves every reference out of this one, leaving this frame reset
    /// but still allocated. Both Frames must therefore be freed.
    /// </summary>
    public unsafe Frame MoveRef()
    {
        var moved = C.av_frame_alloc();
        C.av_frame_move_ref(moved, Native);
        return new Frame(moved);
    }

    /// <summary>
    /// The loop runs at most once because frame is set to null after the first free. av_frame_free
    /// nulls only the local f, and the readonly pointer field keeps its value, so Free must run
    /// exactly once per native frame across all copies.
    /// </summary>
    public unsafe void Free() 
    { 
        for (var frame = Native; frame != null;)
        {
            AVFrame* f = frame;
            C.av_frame_free(&f); 
            frame = null;
        }
    }

    public void Dispose()
    {
        Free();
    }

    /// <summary>
    /// Converts each timestamp with av_rescale_q, which rounds to the nearest value. For example, a
    /// Pts of 3003 going from 1/90000 to 1/1000 becomes 3003 * 1000 / 90000 = 33.37, stored as 33.
    /// Values equal to NoPtsValue are left alone, so the marker is not turned into a bogus time.
    /// </summary>
    public void RescaleTS(Rational source, Rational destination)
    {
        if (Pts != Constants.NoPtsValue)
        {
            Pts = C.av_rescale_q(Pts, (AVRational)source, (AVRational)destination);
        }

        if (BestEffortTimestamp != Constants.NoPtsValue)
        {
            BestEffortTimestamp = C.av_rescale_q(BestEffortTimestamp, (AVRational)source, (AVRational)destination);
        }

        if (Dts != Constants.NoPtsValue)
        {
            Dts = C.av_rescale_q(Dts, (AVRational)source, (AVRational)destination);
        }

        // A duration of zero or below is kept as it is rather than rescaled.
        if (Duration > 0)
        {
            Duration = C.av_rescale_q(Duration, (AVRational)source, (AVRational)destination);
        }
    }

    /// <summary>
    /// Produces "AVFrame { Name = value, ... }". PrintMembers always returns true, so a space
    /// always comes before the closing brace.
    /// </summary>
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("AVFrame");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Reads every property, so the frame must be non-null. Printing Metadata builds a new wrapper
    /// on each call.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(nameof(Metadata));
        builder.Append(" = ");
        builder.Append(Metadata);
        builder.Append(", ");
        builder.Append(nameof(PictureType));
        builder.Append(" = ");
        builder.Append(PictureType.ToString());
        builder.Append(", ");
        builder.Append(nameof(IsKeyFrame));
        builder.Append(" = ");
        builder.Append(IsKeyFrame.ToString());
        builder.Append(", ");
        builder.Append(nameof(IsInterlaced));
        builder.Append(" = ");
        builder.Append(IsInterlaced.ToString());
        builder.Append(", ");
        builder.Append(nameof(IsTopFieldFirst));
        builder.Append(" = ");
        builder.Append(IsTopFieldFirst.ToString());
        builder.Append(", ");
        builder.Append(nameof(Flags));
        builder.Append(" = ");
        builder.Append(Flags.ToString());
        builder.Append(", ");
        builder.Append(nameof(Dts));
        builder.Append(" = ");
        builder.Append(Dts.ToString());
        builder.Append(", ");
        builder.Append(nameof(Duration));
        builder.Append(" = ");
        builder.Append(Duration.ToString());
        builder.Append(", ");
        builder.Append(nameof(Opaque));
        builder.Append(" = ");
        builder.Append(Opaque.ToString());
        builder.Append(", ");
        builder.Append(nameof(Position));
        builder.Append(" = ");
        builder.Append(Position.ToString());
        builder.Append(", ");
        builder.Append(nameof(PacketSize));
        builder.Append(" = ");
        builder.Append(PacketSize.ToString());
        builder.Append(", ");
        builder.Append(nameof(Pts));
        builder.Append(" = ");
        builder.Append(Pts.ToString());
        builder.Append(", ");
        builder.Append(nameof(BestEffortTimestamp));
        builder.Append(" = ");
        builder.Append(BestEffortTimestamp.ToString());
        builder.Append(", ");
        builder.Append(nameof(Width));
        builder.Append(" = ");
        builder.Append(Width.ToString());
        builder.Append(", ");
        builder.Append(nameof(Height));
        builder.Append(" = ");
        builder.Append(Height.ToString());
        builder.Append(", ");
        builder.Append(nameof(Format));
        builder.Append(" = ");
        builder.Append(Format.ToString());
        builder.Append(", ");
        builder.Append(nameof(PixelFormat));
        builder.Append(" = ");
        builder.Append(PixelFormat.ToString());
        builder.Append(", ");
        builder.Append(nameof(PixelFormatName));
        builder.Append(" = ");
        builder.Append(PixelFormatName);
        builder.Append(", ");
        builder.Append(nameof(SampleFormat));
        builder.Append(" = ");
        builder.Append(SampleFormat.ToString());
        builder.Append(", ");
        builder.Append(nameof(SampleFormatName));
        builder.Append(" = ");
        builder.Append(SampleFormatName);
        builder.Append(", ");
        builder.Append(nameof(RepeatPicture));
        builder.Append(" = ");
        builder.Append(RepeatPicture.ToString());
        builder.Append(", ");
        builder.Append(nameof(NumberSamples));
        builder.Append(" = ");
        builder.Append(NumberSamples.ToString());
        builder.Append(", ");
        builder.Append(nameof(SampleRate));
        builder.Append(" = ");
        builder.Append(SampleRate.ToString());
        builder.Append(", ");
        builder.Append(nameof(ChannelLayout));
        builder.Append(" = ");
        builder.Append(ChannelLayout.ToString());
        builder.Append(", ");
        builder.Append(nameof(ColorRange));
        builder.Append(" = ");
        builder.Append(ColorRange.ToString());
        builder.Append(", ");
        builder.Append(nameof(ColorSpace));
        builder.Append(" = ");
        builder.Append(ColorSpace.ToString());
        builder.Append(", ");
        builder.Append(nameof(ColorPrimaries));
        builder.Append(" = ");
        builder.Append(ColorPrimaries.ToString());
        builder.Append(", ");
        builder.Append(nameof(ColorTrc));
        builder.Append(" = ");
        builder.Append(ColorTrc.ToString());
        builder.Append(", ");
        builder.Append(nameof(ChromaLocation));
        builder.Append(" = ");
        builder.Append(ChromaLocation.ToString());
        return true;
    }


    public static unsafe bool operator !=(Frame left, Frame right) => !(left == right);
    public static unsafe bool operator ==(Frame left, Frame right) => left.Equals(right);
    /// <summary>
    /// Hashes only the pointer, which keeps the hash consistent with Equals.
    /// </summary>
    public override int GetHashCode() => EqualityComparer<nint>.Default.GetHashCode(pointer);
    public override bool Equals([NotNullWhen(true)] object? obj) => obj is Frame other && Equals(other);
    /// <summary>
    /// Two Frames are equal only when they point at the same native frame; identical contents at
    /// different addresses compare unequal. Two default Frames compare equal.
    /// </summary>
    public bool Equals(Frame other) => EqualityComparer<nint>.Default.Equals(pointer, other.pointer);
}

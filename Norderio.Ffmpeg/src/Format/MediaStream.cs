/*
 * Wraps a native FFmpeg AVStream pointer in a readonly struct whose properties read and write the
 * native stream fields directly. Codec details go through a CodecParameters built over the
 * stream's codecpar. PixelFormat, SampleFormat and Format all share codecpar's single format
 * field. Rotation converts between degrees and the 3x3 display matrix kept in coded side data,
 * using the Get, Set and hypot helpers, and equality and hashing compare only the wrapped pointer.
 */
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using CommunityToolkit.Diagnostics;

namespace Norderio.Ffmpeg.Format;

public readonly unsafe partial struct MediaStream : IEquatable<MediaStream>
{
    /// <summary>
    /// Rejects a null pointer, so an instance built here always wraps a stream; a
    /// default(MediaStream) still carries zero, which Rotation checks for.
    /// </summary>
    internal MediaStream(AVStream* stream)
    {
        Pointer = (nint)stream;
        Guard.IsNotDefault(Pointer);
    }

    readonly nint Pointer { init; get; }
    internal readonly AVStream* Native => (AVStream*)Pointer;

    public Rational AverageFrameRate
    {
        get => (Rational)Native->avg_frame_rate;
        set => Native->avg_frame_rate = (AVRational)value;
    }

    public CodecId CodecId => CodecParameters.CodecId;

    public string CodecName =>
        Marshal.PtrToStringUTF8((nint)native.avcodec.C.avcodec_get_name((AVCodecID)CodecId)) ?? "<unreadable>";

    public CodecParameters CodecParameters => new(Native->codecpar);

    public uint CodecTag => CodecParameters.CodecTag;

    /// <summary>
    /// The codec tag as text, as av_fourcc_make_string writes it (unprintable bytes as [n]).
    /// </summary>
    public string CodecTagString
    {
        get
        {
            var buffer = stackalloc sbyte[32];
            return Marshal.PtrToStringUTF8((nint)native.avutil.C.av_fourcc_make_string(buffer, CodecTag)) ?? string.Empty;
        }
    }

    /// <summary>
    /// Passes the address of the stream's metadata field rather than its current value, so the
    /// dictionary works on the field itself.
    /// </summary>
    public Collections.Dictionary Metadata => new(&Native->metadata);

    public Rational CodecTimeBase => (Rational)Native->time_base;

    /// <summary>
    /// Derived from the codec id through avcodec_get_type, whereas IsVideo reads the type stored in
    /// the codec parameters; the two can differ.
    /// </summary>
    public MediaType CodecType => (MediaType)native.avcodec.C.avcodec_get_type((AVCodecID)CodecParameters.CodecId);

    public bool IsVideo => CodecParameters.CodecType == MediaType.Video;

    public long DurationTs
    {
        // long.MinValue marks an unset duration and reads as 0 here and as TimeSpan.Zero in
        // Duration; the setters write their value unchanged.
        get => Native->duration == long.MinValue ? 0 : Native->duration;
        set => Native->duration = value;
    }

    public TimeSpan Duration
    {
        get => Native->duration == long.MinValue ? TimeSpan.Zero : Native->duration.ToTimeSpan(TimeBase);
        set => Native->duration = value.ToLong(TimeBase);
    }

    public Discard Discard
    {
        get => (Discard)Native->discard;
        set => Native->discard = (AVDiscard)value;
    }

    public Rational DisplayAspectRatio
    {
        get
        {
            var val = SampleAspectRatio;
            // A non-positive numerator or zero denominator means the sample aspect ratio is
            // unknown, so no display ratio is derived.
            if (val.Num <= 0 || val.Den == 0) return default;

            int num, den;
            // Display ratio is width·SARnum : height·SARden reduced, with both terms capped at
            // 1024·1024; for example, 720x576 with SAR 16:15 gives 11520:8640, which reduces to
            // 4:3.
            native.avutil.C.av_reduce(&num, &den, CodecParameters.Width * val.Num, CodecParameters.Height * val.Den, 1024 * 1024);
            return new() { Num = num, Den = den };
        }
    }

    public int Format
    {
        get => Native->codecpar->format;
        set => Native->codecpar->format = value;
    }

    public int Id => Native->id;

    public int Index => Native->index;

    public long NumberOfFrames => Native->nb_frames;

    public PixelFormat PixelFormat
    {
        get => (PixelFormat)CodecParameters.Format;
        set => Native->codecpar->format = (int)value;
    }

    /// <summary>
    /// The shared format field is named as a pixel format only for video codecs and as a sample
    /// format only for audio codecs; otherwise the name is null.
    /// </summary>
    public string? PixelFormatName => CodecType == MediaType.Video ? PixelFormat.GetName() : null;

    public Rational SampleAspectRatio
    {
        get => (Rational)Native->sample_aspect_ratio;
        set => Native->sample_aspect_ratio = (AVRational)value;
    }

    public SampleFormat SampleFormat
    {
        get => (SampleFormat)CodecParameters.Format;
        set => Native->codecpar->format = (int)value;
    }

    public string? SampleFormatName => CodecType == MediaType.Audio ? SampleFormat.GetName() : null;

    public long StartTime
    {
        get => Native->start_time;
        set => Native->start_time = value;
    }

    public double StartTimeOffset => Native->start_time == Constants.NoPtsValue
        ? 0
        : StartTime.ToTimeSpan(TimeBase).TotalSeconds;

    public Rational TimeBase
    {
        get => (Rational)Native->time_base;
        set => Native->time_base = (AVRational)value;
    }

    public Rational RealBaseFrameRate
    {
        get => (Rational)Native->r_frame_rate;
        set => Native->r_frame_rate = (AVRational)value;
    }

    public double Rotation
    {
        get
        {
            // Guards against the default struct, whose pointer is zero.
            if (Native == null) return 0;

            ReadOnlySpan<byte> displaymatrix = [];

            var par = Native->codecpar;
            // Only the first display-matrix entry in the coded side data is used.
            for (var i = 0; i < par->nb_coded_side_data; i++)
            {
                var sd = &par->coded_side_data[i];
                if (sd->type != AVPacketSideDataType.AV_PKT_DATA_DISPLAYMATRIX) continue;

                displaymatrix = new ReadOnlySpan<byte>(sd->data, (int)sd->size);
                break;
            }

            if (displaymatrix.IsEmpty) return 0;

            // Get returns raw fixed-point integers, but only ratios are used below, so the 16.16
            // scale cancels out.
            var scale0 = hypot(Get(displaymatrix, 0), Get(displaymatrix, 3));
            var scale1 = hypot(Get(displaymatrix, 1), Get(displaymatrix, 4));
            // A degenerate matrix with a zero-length column has no defined angle.
            if (scale0 <= double.Epsilon || scale1 <= double.Epsilon) return 0;

            // Setting 90 stores m0=0, m1=65536, m3=-65536 and m4=0, and this reads back as
            // atan2(1, 0), which is 90 degrees.
            return Math.Atan2(Get(displaymatrix, 1) / scale1, Get(displaymatrix, 0) / scale0) * 180 / Math.PI;
        }
        set
        {
            // Writes the display matrix of a rotation by value degrees into the coded side data,
            // replacing an earlier one, as av_display_rotation_set lays it out; the getter reads
            // the same angle back.
            var par = Native->codecpar;
            var sd = native.avcodec.C.av_packet_side_data_new(&par->coded_side_data, &par->nb_coded_side_data,
                AVPacketSideDataType.AV_PKT_DATA_DISPLAYMATRIX, 9 * sizeof(int), 0);
            var matrix = new Span<byte>(sd->data, 9 * sizeof(int));
            // The angle is negated so that the getter, which reads atan2(m1, m0), returns the same
            // sign that was set.
            var radians = -value * Math.PI / 180;

            // Clears any stale entries, such as the translation cells, that may remain from a
            // reused side-data buffer.
            matrix.Clear();
            Set(matrix, 0, Math.Cos(radians));
            Set(matrix, 1, -Math.Sin(radians));
            Set(matrix, 3, Math.Sin(radians));
            Set(matrix, 4, Math.Cos(radians));
            // The last entry is 1.0 in 2.30 fixed point, 1 << 30.
            Set(matrix, 8, 1 << 14);
        }
    }

    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append("<unreadable>");
        builder.Append("<unreadable>");
        if (PrintMembers(builder)) builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    public static bool operator !=(MediaStream left, MediaStream right) => !(left == right);
    public static bool operator ==(MediaStream left, MediaStream right) => left.Equals(right);

    public override int GetHashCode() => Pointer.GetHashCode();

    public override bool Equals(object? obj) => obj is MediaStream other && Equals(other);

    /// <summary>
    /// Two wrappers are equal only when they point at the same native AVStream, not when their
    /// field values match.
    /// </summary>
    public bool Equals(MediaStream other) => Pointer.Equals(other.Pointer);

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append($"{nameof(Index)} = {Index}, {nameof(CodecName)} = {CodecName}, {nameof(TimeBase)} = {TimeBase}, {nameof(Duration)} = {Duration}");
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static double hypot(double a, double b) => Math.Sqrt((a * a) + (b * b));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static double Get(ReadOnlySpan<byte> bytes, int offset)
    {
        // Matrix cells are 32-bit ints, so the cell index is turned into a byte offset.
        offset *= 4;
        return BinaryPrimitives.ReadInt32LittleEndian(bytes[offset..]);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void Set(Span<byte> bytes, int offset, double value)
    {
        offset *= 4;
        // Stores the value in 16.16 fixed point, truncating toward zero; for example, 1.0 becomes
        // 65536.
        BinaryPrimitives.WriteInt32LittleEndian(bytes[offset..], (int)(value * (1 << 16)));
    }
}

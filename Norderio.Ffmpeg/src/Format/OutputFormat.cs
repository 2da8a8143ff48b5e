using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;

namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Represents a container format for multimedia files (MP4, MKV, WAV, etc.).
/// Wraps AVOutputFormat from FFmpeg.
/// </summary>
public readonly partial struct OutputFormat : IEquatable<OutputFormat>
{
    private readonly IntPtr _pointer;

    /// <summary>
    /// Converts a short format name to an output format.
    /// </summary>
    /// <param name="shortName">Short name (e.g., "mp4").</param>
    public static implicit operator OutputFormat(string shortName) => new(shortName);

    /// <summary>
    /// The init accessor lets both constructors assign the readonly field through one property.
    /// </summary>
    private IntPtr Pointer { get => _pointer; init => _pointer = value; }

    internal unsafe AVOutputFormat* Native => (AVOutputFormat*)Pointer;

    /// <summary>
    /// Gets the short name of the format (e.g., "mp4", "matroska").
    /// </summary>
    public unsafe string Name => (IntPtr)Native != IntPtr.Zero ? Marshal.PtrToStringUTF8((IntPtr)(*Native).name) ?? string.Empty : string.Empty;

    /// <summary>
    /// Gets the long descriptive name of the format.
    /// </summary>
    public unsafe string LongName => (IntPtr)Native != IntPtr.Zero ? Marshal.PtrToStringUTF8((IntPtr)(*Native).long_name) ?? string.Empty : string.Empty;

    /// <summary>
    /// Gets the format flags (video-only, audio-only, file-based).
    /// </summary>
    public unsafe ref FormatFlags Flags => ref Unsafe.As<AVFmtFlags, FormatFlags>(ref (*Native).flags);

    /// <summary>
    /// The pointer is stored as is, with no null check.
    /// </summary>
    internal unsafe OutputFormat(AVOutputFormat* format)
    {
        Pointer = (IntPtr)format;
    }

    /// <summary>
    /// Looks up an output format by short name, long name, or MIME type.
    /// </summary>
    /// <param name="shortName">Short name (e.g., "mp4"), or null.</param>
    /// <param name="longName">Long name, or null.</param>
    /// <param name="mimeType">MIME type, or null.</param>
    public unsafe OutputFormat(string shortName, string? longName = null, string? mimeType = null)
    {
        // av_guess_format returns null when nothing matches, leaving a zero pointer; Name and
        // LongName then return empty strings, but Flags dereferences it without a check.
        Pointer = (IntPtr)native.avformat.C.av_guess_format(shortName, longName, mimeType);
    }

    /// <summary>
    /// Avi
    /// </summary>
    public static OutputFormat Avi => new(dw.apz(14904));

    /// <summary>
    /// Gets MP4 format.
    /// </summary>
    public static OutputFormat Mp4 => new(dw.apz(14900));

    /// <summary>
    /// Gets WAV format.
    /// </summary>
    public static OutputFormat Wav => new(dw.apz(14896));

    /// <summary>
    /// Gets Matroska format.
    /// </summary>
    public static OutputFormat Matroska => new(dw.apz(14892));

    /// <summary>
    /// Gets MPEG transport stream format.
    /// </summary>
    public static OutputFormat MpegTs => new(dw.apz(14885));

    /// <summary>
    /// Gets image format.
    /// </summary>
    public static OutputFormat Image => new(dw.apz(14876));

    /// <summary>
    /// Finds the best output format for a given set of codecs.
    /// Tries MP4, AVI, MKV in order and returns the first one that supports all codecs.
    /// </summary>
    /// <param name="codecs">The codecs to check support for.</param>
    /// <returns>The best format, or null if none support all codecs.</returns>
    public static OutputFormat? FindBestFormat(IEnumerable<CodecId> codecs)
    {
        int i;
        var codecSet = new HashSet<CodecId>();
        foreach (var codec in codecs)
        {
            codecSet.Add(codec);
        }

        // An empty or all-duplicate-free empty input yields null here instead of reaching
        // Supports, which throws on an empty set.
        if (codecSet.Count == 0) return null;

        // The order of this array is the preference order; the first format that accepts every
        // codec wins, so reordering it changes which container callers get.
        OutputFormat[] formats = [Mp4, Avi, Matroska];
        OutputFormat best = default;

        for (i = 0; i < formats.Length; i++)
        {
            var format = formats[i];

            if (format.Supports(codecSet))
            {
                best = format;
                break;
            }
        }

        // The loop index reaching the array length means no format matched; best is left as
        // default in that case and is not returned.
        return i < formats.Length ? best : null;
    }


    /// <summary>
    /// Checks whether this format supports all specified codecs.
    /// </summary>
    /// <param name="codecs">The codecs to check.</param>
    /// <returns>True if all codecs are supported.</returns>
    public bool Supports(IEnumerable<CodecId> codecs)
    {
        var codecList = new HashSet<CodecId>();
        foreach (var codec in codecs)
        {
            codecList.Add(codec);
        }

        // An empty set would make All return true vacuously, so it is rejected instead.
        if (codecList.Count == 0)
        {
            throw new ArgumentException(dw.apz(14875));
        }

        // A throwaway in-memory context is opened just to obtain the format pointer; it is
        // disposed when the method returns.
        using var stream = new MemoryStream();
        using var output = new FormatContext(this, stream, false);
        var pointer = output.OutputFormat;
        // A default pointer means the context could not resolve this format, so nothing is
        // supported.
        if (pointer == default)
        {
            return false;
        }

        // The struct is copied to a local because a lambda cannot capture this inside a struct.
        var format = this;
        return codecList.All(codec =>
        {
            unsafe
            {
                // Codec ids in the range 65536 to 65572 are always reported unsupported for MP4,
                // whatever FFmpeg answers; every other codec counts only when avformat_query_codec
                // returns exactly 1.
                return (uint)codec >= 65536 && (uint)codec <= 65572 && format == OutputFormat.Mp4 ? false : (native.avformat.C.avformat_query_codec(pointer.Native, (AVCodecID)codec, -1) == 1);
            }
        });
    }

    /// <summary>
    /// Returns a string representation of the output format.
    /// </summary>
    /// <returns>A string containing format information.</returns>
    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append(dw.apz(14964));
        builder.Append(dw.apz(14960));

        if (PrintMembers(builder))
            builder.Append(' ');

        builder.Append('}');

        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append($"{nameof(Name)} = {Name}, {nameof(LongName)} = {LongName}");
        return true;
    }

    public static bool operator !=(OutputFormat left, OutputFormat right)
    {
        return !(left == right);
    }

    public static bool operator ==(OutputFormat left, OutputFormat right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Gets the hash code for this format.
    /// </summary>
    /// <returns>Hash code based on pointer.</returns>
    public override int GetHashCode()
    {
        // Hash and equality use only the native pointer, so two instances are equal exactly when
        // they wrap the same AVOutputFormat.
        return _pointer.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified object is equal to this format.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>True if equal, false otherwise.</returns>
    public override bool Equals(object? obj)
    {
        return obj is OutputFormat format && Equals(format);
    }

    /// <summary>
    /// Determines whether the specified format is equal to this format.
    /// </summary>
    /// <param name="other">Format to compare.</param>
    /// <returns>True if equal, false otherwise.</returns>
    public bool Equals(OutputFormat other)
    {
        return _pointer.Equals(other._pointer);
    }
}

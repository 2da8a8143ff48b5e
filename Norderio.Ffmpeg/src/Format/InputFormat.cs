/*
 * Identifies an FFmpeg demuxer by its native AVInputFormat pointer, with the zero pointer standing
 * for automatic detection. Formats come from short-name lookup, from probing a file's content, or
 * from enumerating every registered demuxer, and the string conversion goes through the same
 * lookup. A static table maps a few formats to file extensions; TryDetectExtension opens a file,
 * takes the format it was opened with and looks that up there. Equality and hashing use only the
 * pointer, so lookups and comparisons match only when the same native pointer comes back.
 */
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.native.avformat;
using CommunityToolkit.Diagnostics;

namespace Norderio.Ffmpeg.Format;

public readonly partial struct InputFormat : IEquatable<InputFormat>
{
    /// <summary>
    /// Runs once before first use; building the table reads Mp4, Avi and the others, so if any of
    /// those is not registered, type initialization throws.
    /// </summary>
    static InputFormat()
    {
        // Index initializers assign, so a repeated key would overwrite instead of throwing.
        Extensions = new Dictionary<InputFormat, string>
        {
            [Mp4] = "mp4",
            [M4V] = "mp4",
            [Avi] = "avi",
            [Matroska] = "mkv",
            [Wav] = "wav"
        };

        // Global init
        native.avdevice.C.avdevice_register_all();
    }

    public static implicit operator InputFormat(string shortName)
    {
        // Null, empty or whitespace give Auto; any other name must resolve, e.g. "mp4" yields Mp4
        // while an unknown name raises ArgumentException.
        if (string.IsNullOrWhiteSpace(shortName))
            return default;
        
        if (Find(shortName) is { } format)
            return format;

        throw new ArgumentException($"Cannot find input format `{shortName}`", nameof(shortName));
    }

    private readonly nint pointer;
    
    internal unsafe InputFormat(AVInputFormat* format)
    {
        Pointer = (nint)format;
    }

    private nint Pointer
    {
        get => pointer;
        init => pointer = value;
    }

    internal unsafe AVInputFormat* Native => (AVInputFormat*)Pointer;
    
    public unsafe string Name
    {
        get
        {
            if ((nint)Native is 0)
                return string.Empty;

            return Marshal.PtrToStringUTF8((nint)Native->name) ?? string.Empty;
        }
    }
    
    public unsafe string LongName
    {
        get
        {
            if ((nint)Native is 0)
                return string.Empty;

            return Marshal.PtrToStringUTF8((nint)Native->long_name) ?? string.Empty;
        }
    }

    public unsafe FormatFlags Flags => Native == null ? default : (FormatFlags)Native->flags;

    public override string ToString() => LongName + " (" + Name + ")";

#region Common
    /// <summary>
    /// The zero pointer; Name, LongName and Flags fall back to empty or default for it.
    /// </summary>
    public static InputFormat Auto => default;
    
    /// <summary>
    /// Each access repeats the lookup; .Value throws InvalidOperationException for an unregistered
    /// name, whereas the nullable properties below return null.
    /// </summary>
    public static InputFormat Avi => Find("avi")!.Value;
    public static InputFormat Mp4 => Find("mp4")!.Value;
    public static InputFormat Wav => Find("wav")!.Value;
    public static InputFormat Matroska => Find("matroska")!.Value;
    public static InputFormat Bitmap => Find("image2")!.Value;
    public static InputFormat M4V => Find("m4v")!.Value;
    
    public static InputFormat? H264 => Find("h264");
    public static InputFormat? H263 => Find("h263");
    public static InputFormat? Mjpeg => Find("mjpeg");
    public static InputFormat? Mpeg2 => Find("mpeg2video");
#endregion

#region Find
    public static InputFormat LibAV => Find("lavfi") ?? throw new InvalidOperationException("Failed to find 'lavfi'");
    
    public static unsafe InputFormat? Find(string shortName)
    {
        var format = C.av_find_input_format(shortName);
        if (format != null)
            return new(format);
        
        return null;
    }

    public static InputFormat Probe(FileInfo file) => Probe(file.FullName);
    /// <summary>
    /// Opens the input only long enough to probe it, and always closes the I/O context, even when a
    /// guard throws. A negative return from opening makes the guard throw; the probe's guard never
    /// does, so data no format claims gives Auto.
    /// </summary>
    public static unsafe InputFormat Probe(string input)
    {
        // Both start null so the finally block can tell whether avio_open produced a context, and
        // so an unprobed format is still null afterwards.
        AVIOContext* ioContext = null;
        AVInputFormat* format = null;

        try
        {
            Guard.IsGreaterThanOrEqualTo(C.avio_open(&ioContext, input, (int)IOFlags.Read), 0);
            Guard.IsGreaterThanOrEqualTo(0, C.av_probe_input_buffer(ioContext, &format, input, null, 0, 65536));
        }
        finally
        {
            if (ioContext is not null)
                C.avio_close(ioContext);
        }

        if (format == null)
            return default;

        return new()
        {
            Pointer = (nint)format
        };
    }
    
    private static IReadOnlyDictionary<InputFormat, string> Extensions { get; }
    
    public static bool TryDetectExtension(FileInfo input, [NotNullWhen(true)] out string? extension)
    {
        extension = null;

        try
        {
            // Disposed on both return paths; only InvalidDataException becomes false, other
            // exceptions propagate.
            using var fmtCtx = new FormatContext(input);
            
            // A format outside the table leaves extension null and the result false; a WAV file,
            // for instance, gives "wav" and true.
            Extensions.TryGetValue(fmtCtx.InputFormat, out extension);
            return extension is not null;
        }
        catch (InvalidDataException)
        {
            return false;
        }
    }

    public unsafe IEnumerable<string> KnownExtensions
    {
        get
        {
            if (Native == null)
                return [];

            // The native field is comma-separated; a null field gives no entries and empty items
            // are dropped, so "a,,b" yields a and b.
            return (Marshal.PtrToStringUTF8((nint)Native->extensions) ?? string.Empty)
                .Split(',', StringSplitOptions.RemoveEmptyEntries);
        }
    }
    
    /// <summary>
    /// Iterate through all known format
    /// </summary>
    /// <see cref="C.av_demuxer_iterate"/>
    public static unsafe IEnumerable<InputFormat> AllFormats()
    {
        var result = new List<InputFormat>();
        
        // Iterator state; starting null begins at the first demuxer, and each call advances it
        // until a null format ends the loop.
        void* opaque = null;
        AVInputFormat* format;
        while ((format = C.av_demuxer_iterate(&opaque)) != null)
            result.Add(new InputFormat(format));

        return result;
    }
#endregion
    
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", LongName = ");
        builder.Append(LongName);
        builder.Append(", Flags = ");
        builder.Append(Flags.ToString());
        builder.Append(", KnownExtensions = ");
        builder.Append(KnownExtensions);

        return true;
    }

    public static bool operator !=(InputFormat left, InputFormat right) => !(left == right);

    public static bool operator ==(InputFormat left, InputFormat right) => left.Equals(right);

    public override int GetHashCode()
    {
        // Pointer-only hash consistent with Equals, so default and Auto compare equal.
        return EqualityComparer<nint>.Default.GetHashCode(pointer);
    }

    public override bool Equals(object? obj)
    {
        return obj is InputFormat format && Equals(format);
    }

    public bool Equals(InputFormat other)
    {
        return EqualityComparer<nint>.Default.Equals(pointer, other.pointer);
    }
}

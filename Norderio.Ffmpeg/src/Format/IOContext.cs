/*
 * Wraps a native FFmpeg AVIOContext pointer in a read-only value type and exposes its error code,
 * position, size and end-of-file state, each read from the native side on every access. A null
 * pointer, as in default(IOContext), yields zero or false instead of being dereferenced. Equality
 * and hashing use only the pointer, so two wrappers of the same context are equal.
 */
using System.Text;
using Norderio.Ffmpeg.native.avformat;

namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Gets the direct I/O interface
/// </summary>
public readonly struct IOContext : IEquatable<IOContext>
{
    private readonly nint _pointer;
    private nint Pointer
    {
        get => _pointer;
        init => _pointer = value;
    }
    
    /// <summary>
    /// Reinterprets the stored address; each property below checks it for null before reading
    /// through it.
    /// </summary>
    internal unsafe AVIOContext* Native => (AVIOContext*)Pointer;

    internal unsafe IOContext(AVIOContext* reference)
    {
        Pointer = (nint)reference;
    }

    /// <summary>
    /// The current read error
    /// </summary>
    public unsafe int Error
    {
        get
        {
            if (Native == null)
                return default;

            return Native->error;
        }
    }

    /// <summary>
    /// The current position of the context
    /// </summary>
    public unsafe long Position
    {
        get
        {
            if (Native == null)
                return default;

            // Queried natively on each read, so the value follows the latest reads or seeks on the
            // context.
            return C.avio_tell(Native);
        }
    }

    /// <summary>
    /// The total size of the underlying file
    /// </summary>
    public unsafe long Size
    {
        get
        {
            if (Native == null)
                return default;

            return C.avio_size(Native);
        }
    }

    /// <summary>
    /// Short-circuits on null so avio_feof is never called without a context; any nonzero native
    /// result counts as end.
    /// </summary>
    public unsafe bool IsAtEnd => Native != null && C.avio_feof(Native) != 0;

    public override string ToString()
    {
        var builder = new StringBuilder();

        builder.Append(nameof(IOContext));
        builder.Append(" { ");
        
        // PrintMembers always returns true, so a space always precedes the brace, e.g. IOContext {
        // Error = 0, Position = 0, Size = 0, IsAtEnd = False }.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(nameof(Error));
        builder.Append(" = ");
        builder.Append(Error.ToString());
        builder.Append(", ");
        
        builder.Append(nameof(Position));
        builder.Append(" = ");
        builder.Append(Position.ToString());
        builder.Append(", ");
        
        builder.Append(nameof(Size));
        builder.Append(" = ");
        builder.Append(Size.ToString());
        builder.Append(", ");
        
        builder.Append(nameof(IsAtEnd));
        builder.Append(" = ");
        builder.Append(IsAtEnd.ToString());

        return true;
    }

    public static bool operator !=(IOContext left, IOContext right) => !(left == right);

    public static bool operator ==(IOContext left, IOContext right) => left.Equals(right);

    public override int GetHashCode()
    {
        // Hashes the address alone, matching Equals, which compares nothing else.
        return EqualityComparer<nint>.Default.GetHashCode(_pointer);
    }

    public override bool Equals(object? obj)
    {
        return obj is IOContext context && Equals(context);
    }

    public bool Equals(IOContext other)
    {
        return EqualityComparer<nint>.Default.Equals(_pointer, other._pointer);
    }
}

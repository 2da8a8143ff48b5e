/*
 * Wraps a raw swscale context pointer in a copyable value that does not own the context. Instances
 * come from SwsContextCache, whose Dispose frees the context. Scale pins the managed plane and
 * stride arrays for one sws_scale call. Equality and hashing use only the pointer, so two refs are
 * equal exactly when they hold the same address.
 */
using System.Text;
using Norderio.Ffmpeg.native.swscale;

namespace Norderio.Ffmpeg.Swscale;

public readonly unsafe struct SwsContextRef : IEquatable<SwsContextRef>
{
    private readonly nint _pointer;

    internal SwsContextRef(SwsContext* context)
    {
        Pointer = (nint)context;
    }

    private nint Pointer
    {
        readonly get => _pointer;
        init => _pointer = value;
    }

    private SwsContext* Native => (SwsContext*)Pointer;

    /// <summary>
    /// Converts a slice of the source planes into the destination planes (sws_scale); returns the
    /// height of the output slice.
    /// </summary>
    public int Scale(byte*[] source, int[] sourceStride, int sliceY, int sliceHeight, byte*[] destination, int[] destinationStride)
    {
        // The fixed statements pin the four arrays only while the call runs, so the native side
        // must not keep these addresses after it returns.
        fixed (byte** src = source)
        fixed (int* srcStride = sourceStride)
        fixed (byte** dst = destination)
        fixed (int* dstStride = destinationStride)
            return C.sws_scale(Native, src, srcStride, sliceY, sliceHeight, dst, dstStride);
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(SwsContextRef));
        builder.Append(' ');
        builder.Append('{');
        // PrintMembers always returns false, so the result is always "SwsContextRef {}".
        if (PrintMembers(builder))
            builder.Append(' ');

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        return false;
    }

    public static bool operator !=(SwsContextRef left, SwsContextRef right) => !(left == right);

    public static bool operator ==(SwsContextRef left, SwsContextRef right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<nint>.Default.GetHashCode(_pointer);

    public override bool Equals(object? obj) => obj is SwsContextRef && Equals((SwsContextRef)obj);

    public bool Equals(SwsContextRef other) => EqualityComparer<nint>.Default.Equals(_pointer, other._pointer);
}

using System;
using System.IO;

namespace Norderio.Partner.Api.Client.Shared.Utility;

/// <summary>
/// A read-only view of a byte range of another stream: <c>length</c> bytes starting at <c>offset</c>.
/// The source stream is not disposed with the view.
/// </summary>
public class SegmentStream : Stream
{
    private readonly Stream _Source;
    private readonly long _Offset;
    private readonly long _Length;
    private long _Position;

    /// <summary>
    /// Creates a view of <paramref name="length"/> bytes of <paramref name="source"/> starting at <paramref name="offset"/>.
    /// </summary>
    public SegmentStream(Stream source, long length, long offset)
    {
        _Source = source ?? throw new ArgumentNullException(nameof(source));
        _Length = length;
        _Offset = offset;
        _Source.Seek(offset, SeekOrigin.Begin);
    }

    /// <inheritdoc />
    public override bool CanRead => true;

    /// <inheritdoc />
    public override bool CanSeek => _Source.CanSeek;

    /// <inheritdoc />
    public override bool CanWrite => false;

    /// <inheritdoc />
    public override long Length => _Length;

    /// <inheritdoc />
    public override long Position
    {
        get => _Position;
        set => Seek(value, SeekOrigin.Begin);
    }

    /// <inheritdoc />
    public override int Read(byte[] buffer, int offset, int count)
    {
        var remaining = _Length - _Position;
        if (remaining <= 0) return 0;
        var read = _Source.Read(buffer, offset, (int)Math.Min(count, remaining));
        _Position += read;
        return read;
    }

    /// <inheritdoc />
    public override long Seek(long offset, SeekOrigin origin)
    {
        var position = origin switch
        {
            SeekOrigin.Current => _Position + offset,
            SeekOrigin.End => _Length + offset,
            _ => offset,
        };
        if (position < 0 || position > _Length) throw new ArgumentOutOfRangeException(nameof(offset));
        _Source.Seek(_Offset + position, SeekOrigin.Begin);
        _Position = position;
        return _Position;
    }

    /// <inheritdoc />
    public override void Flush()
    {
    }

    /// <inheritdoc />
    public override void SetLength(long value) => throw new NotSupportedException();

    /// <inheritdoc />
    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
}

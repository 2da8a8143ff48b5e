namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Represents a seek operation on a media stream, supporting timestamp (PTS) or byte position addressing.
/// </summary>
/// <remarks>
/// Use the factory methods (PtsSeek, ByteSeek, etc.) for specific seek modes.
/// </remarks>
public class SeekOperation : IEquatable<SeekOperation>
{
    /// <summary>
    /// Creates a SeekOperation with no seek operation.
    /// </summary>
    public static SeekOperation None(int streamIndex)
    {
        return new(SeekType.Unknown, null, streamIndex);
    }

    /// <summary>
    /// Creates a SeekOperation to seek to the start of the stream.
    /// </summary>
    public static SeekOperation Start(int streamIndex)
    {
        return new(SeekType.Start, null, streamIndex);
    }

    /// <summary>
    /// The type of seek operation.
    /// </summary>
    public SeekType SeekType { get; }

    /// <summary>
    /// Index of the stream the seek applies to; it takes part in equality and hashing.
    /// </summary>
    public int StreamIndex { get; }

    /// <summary>
    /// The value to seek to (timestamp or byte position).
    /// </summary>
    private object? Value { get; }

    /// <summary>
    /// Private so that every instance comes from a factory that pairs the seek type with a value of
    /// the matching kind.
    /// </summary>
    private SeekOperation(SeekType seekType, object? value, int streamIndex)
    {
        SeekType = seekType;
        StreamIndex = streamIndex;
        Value = value;
    }

    /// <summary>
    /// Gets the PTS value.
    /// </summary>
    public long GetPts()
    {
        return GetValue<long>(SeekType.Pts);
    }

    /// <summary>
    /// Gets the byte position value.
    /// </summary>
    public long GetBytePosition()
    {
        return GetValue<long>(SeekType.BytePosition);
    }

    /// <summary>
    /// Returns a specific value from a seek operation, performing a type cast. 
    /// </summary>
    /// <typeparam name="T">Type of value to access.</typeparam>
    /// <param name="requiredType">Type of seek operation.</param>
    /// <returns>Seek offset value</returns>
    private T? GetValue<T>(SeekType requiredType)
    {
        if (SeekType != requiredType)
            throw new InvalidOperationException($"{dw.apz(14918)}{requiredType}");

        // A Value of a different type, or null as stored by None and Start, yields default instead
        // of throwing; only a mismatched SeekType throws.
        return Value is T value ? value : default;
    }

    /// <summary>
    /// Determines whether the specified SeekOperation is equal to the current instance.
    /// </summary>
    public bool Equals(SeekOperation? other)
    {
        if (other is null)
            return false;

        if (SeekType != other.SeekType)
            return false;

        if (StreamIndex != other.StreamIndex)
            return false;

        // Only Pts and BytePosition carry a value, so any other seek type with matching stream
        // index is equal.
        switch (SeekType)
        {
            case SeekType.Pts:
                return GetPts() == other.GetPts();
            case SeekType.BytePosition:
                return GetBytePosition() == other.GetBytePosition();
        }

        return true;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current instance.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(this, obj))
            return true;

        // Comparison is delegated to the typed Equals, which checks type, stream index and value.
        return obj is SeekOperation seekOperation && seekOperation.Equals(this);
    }

    public override int GetHashCode()
    {
        // Value is boxed as a long for value-bearing seeks, so equal seeks hash alike; it is null
        // for the others.
        return HashCode.Combine(SeekType, Value, StreamIndex);
    }

    /// <summary>
    /// Returns a string representation of the seek operation.
    /// </summary>
    public override string ToString()
    {
        string result;

        switch (SeekType)
        {
            case SeekType.Pts:
                result = $"{dw.apz(14769)}{SeekType}{dw.apz(14750)}{GetPts().ToString(dw.apz(14775))}";
                break;
            case SeekType.BytePosition:
                result = $"{dw.apz(14769)}{SeekType}{dw.apz(14760)}{GetBytePosition().ToString(dw.apz(14775))}";
                break;
            default:
                result = dw.apz(14743);
                break;
        }

        return result;
    }

    /// <summary>
    /// Creates a new seek operation using a presentation timestamp (PTS), which represents the
    /// media-specific time within the stream.
    /// </summary>
    /// <param name="pts">The presentation timestamp. Must be greater than or equal to zero.</param>
    /// <returns>A SeekOperation instance representing a PTS-based seek.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown if the specified <paramref name="pts"/> is negative.
    /// </exception>
    public static SeekOperation PtsSeek(long pts, int streamIndex)
    {
        // Negative timestamps are rejected here, so GetPts on a Pts seek always returns zero or
        // more.
        if (pts < 0)
            throw new ArgumentOutOfRangeException(dw.apz(14724));
        return new(SeekType.Pts, pts, streamIndex);
    }

    /// <summary>
    /// Creates a ByteSeek seek operation.
    /// </summary>
    public static SeekOperation ByteSeek(long bytePosition, int streamIndex)
    {
        // Negative positions are rejected, so every BytePosition seek holds a non-negative offset.
        if (bytePosition < 0)
            throw new ArgumentOutOfRangeException(dw.apz(14720));
        return new SeekOperation(SeekType.BytePosition, bytePosition, streamIndex);
    }
}

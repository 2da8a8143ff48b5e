using CommunityToolkit.HighPerformance.Buffers;

using INPUT.Lib.Utilities;

namespace INPUT.Lib.DataChunking;

/// <summary>
/// Reads a stream in fixed-size chunks that overlap by minimumByteCount bytes, so a pattern up to
/// that length cut by a chunk border still shows in the next chunk.
/// </summary>
public class DataChunker
    : Disposable
{
  public DataChunker(Stream stream, int chunkSize, int minimumByteCount = 0)
  {
    // The overlap must be smaller than the chunk, or the stream would never move forward.
    ArgumentOutOfRangeException.ThrowIfLessThanOrEqual(chunkSize, minimumByteCount);

    _Stream = stream ?? throw new ArgumentNullException(nameof(stream));
    _Buffer = MemoryOwner<byte>.Allocate(chunkSize);
    _MinimumByteCount = minimumByteCount;
  }

  private readonly Stream _Stream;
  private bool _Disposed;
  private readonly int _MinimumByteCount;
  private readonly MemoryOwner<byte> _Buffer;

  protected override void Dispose(bool disposing)
  {
    if (_Disposed)
      return;

    if (disposing)
    {
      _Buffer.Dispose();
    }

    _Disposed = true;
  }

  /// <summary>
  /// The returned chunk wraps the shared buffer, so it is overwritten by the next call and must not
  /// be used after Dispose. found is false at the end of the stream.
  /// </summary>
  public DataChunk GetNextChunk(out bool found)
  {
    // Bij de laatste bytes geeft de read nog een lengte terug, dus position moet ook gecheckt worden
    found = false;
    if (_Stream.Position == _Stream.Length)
      return new DataChunk();

    // Steps back by the overlap, but not on the first read. The step only happens when more than
    // the overlap has been read.
    if (_Stream.Position > _MinimumByteCount)
      _Stream.Seek(-_MinimumByteCount, SeekOrigin.Current);

    // Het is hier belangrijk dat dit voor de read word uitgevoerd
    var streamPosition = _Stream.Position;

    var bytesRead = _Stream.Read(_Buffer.Span);

    // bytesRead kan 0 zijn als er een read wordt gedaan
    // die buiten de length van de filestream uitkomt
    if (bytesRead == 0)
      return new DataChunk();

    found = true;

    // Only the bytes actually read are exposed, so a short final read holds no stale data from the
    // previous chunk.
    return new DataChunk(streamPosition, _Buffer.Span[..bytesRead]);
  }

  /// <summary>
  /// Reads into the caller's buffer from the current position. The chunk's DataLocation is 0, so
  /// AbsoluteIndexOf gives offsets relative to this buffer.
  /// </summary>
  public DataChunk GetChunkOfSize(Span<byte> buffer)
  {
    var bytesRead = _Stream.Read(buffer);

    return new DataChunk(0, buffer[..bytesRead]);
  }
}

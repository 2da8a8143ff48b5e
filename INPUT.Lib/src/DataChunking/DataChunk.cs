/*
 * A window over bytes read from a stream, tagged with the stream position of its first byte so
 * that matches inside it can be mapped back to file offsets. As a ref struct it cannot be boxed or
 * stored on the heap. It stays valid only while the buffer behind the span is unchanged.
 */
namespace INPUT.Lib.DataChunking;

public readonly ref struct DataChunk
{
  public DataChunk(long fileLocation, ReadOnlySpan<byte> data)
  {
    DataLocation = fileLocation;
    Data = data;
  }

  /// <summary>
  /// The offset of the first byte of Data in the source; zero for a default chunk.
  /// </summary>
  public long DataLocation { get; }
  private ReadOnlySpan<byte> Data { get; }

  public int Length
  {
    get { return Data.Length; }
  }

  /// <summary>
  /// Returns an absolute file offset, or -1 when the pattern is absent. For example, DataLocation
  /// 4096 with a match at index 10 gives 4106.
  /// </summary>
  public long AbsoluteIndexOf(ReadOnlySpan<byte> byteSpan)
  {
    var index = Data.IndexOf(byteSpan);

    if (index < 0)
      return -1;

    return DataLocation + index;
  }

  /**
   * Searches for the byteSpan followed by a byte whose least significant nibble (4 bits) equals nibbleWildCard.
   */
  public int IndexOfWithLeastSignificantNibbleWildcardSearch(ReadOnlySpan<byte> byteSpan, byte nibbleWildCard)
  {
    // The result is relative to this chunk, not absolute. Example: pattern AA BB, nibble 3, data
    // AA BB 14 AA BB 23. The first hit at 0 fails because 0x14 & 0xF is 4. Data is then sliced
    // past the checked byte, and the next hit at 0 adds 0+2+1 to returnIndex. Since 0x23 & 0xF is
    // 3, the method returns 3.
    var data = Data;
    var indexInData = data.IndexOf(byteSpan);
    var returnIndex = indexInData;

    while (indexInData >= 0)
    {
      // A hit that ends on the last byte has no following byte to test, so this check is skipped
      // for it.
      if (data.Length > indexInData + byteSpan.Length && (data[indexInData + byteSpan.Length] & 0xF) == nibbleWildCard)
        return returnIndex;

      // With no byte left after the hit the search ends with -1. When the re-search finds nothing,
      // indexInData turns negative and the loop exits with -1.
      if (data.Length >= indexInData + byteSpan.Length + 1)
      {
        data = data.Slice(indexInData + byteSpan.Length + 1);
        indexInData = data.IndexOf(byteSpan);

        returnIndex += indexInData + byteSpan.Length + 1;
      }
      else
      {
        return -1;
      }
    }

    return -1;
  }

  /// <summary>
  /// Slice throws ArgumentOutOfRangeException when index and length reach outside the chunk.
  /// </summary>
  public ReadOnlySpan<byte> Read(int index, int length)
  {
    return Data.Slice(index, length);
  }
}

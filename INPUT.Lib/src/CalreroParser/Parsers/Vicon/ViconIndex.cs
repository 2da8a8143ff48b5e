/*
 * Reads the .1 index file of one recording as fixed-size little-endian records, each giving a
 * timestamp, a length and an offset into the .2 media file. All frames carry the channel number
 * and optional name taken from the .0 metadata file. Carve sorts indexes by the first frame's time
 * and copies each frame's bytes.
 */
using System.Buffers.Binary;
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Parsers.Vicon;

internal record ViconIndex
{
  /// <summary>
  /// Throws if Frames is empty.
  /// </summary>
  public DateTime Start => Frames[0].Timestamp;

  public IReadOnlyList<ViconFrame> Frames { get; init; } = [];

  public required FileInfo MediaFile { get; init; }

  /// <param name="metadataFile">Metadata file which holds the channel information.</param>
  /// <param name="indexFile">Index file containing each file length and timestamps</param>
  /// <param name="mediaFile">Video media file associated to this index.</param>
  /// <param name="isAudio">Whether the index describes audio frames.</param>
  public static ViconIndex Parse(FileInfo metadataFile, FileInfo indexFile, FileInfo mediaFile, bool isAudio = false)
  {
    List<ViconFrame> frames = [];

    using Stream indexStream = indexFile.OpenRead();
    (uint channelNumber, string? channelName) = ChannelData(metadataFile);
    // Video records are 124 bytes, with the timestamp at 12, length at 64 and offset at 72; audio
    // records are 72 bytes, with the timestamp at 20, length at 64 and offset at 68. Timestamps
    // are Windows FILETIME values read as UTC.
    if (!isAudio)
    {
      Span<byte> buffer = stackalloc byte[124];
      while (indexStream.Position < indexStream.Length)
      {
        // The span is cut to the number of bytes actually read, and the loop ends once the stream
        // position reaches the end of the index file.
        var span = buffer[..indexStream.Read(buffer)];
        frames.Add(new ViconFrame
        {
          Timestamp = DateTime.FromFileTimeUtc(BinaryPrimitives.ReadInt64LittleEndian(span[12..])),
          Offset = BinaryPrimitives.ReadInt32LittleEndian(span[72..]),
          Length = BinaryPrimitives.ReadInt32LittleEndian(span[64..]), // Frame Length
          ChannelNumber = channelNumber,
          ChannelName = channelName,
        });
      }
    }
    else
    {
      Span<byte> buffer = stackalloc byte[72];
      while (indexStream.Position < indexStream.Length)
      {
        var span = buffer[..indexStream.Read(buffer)];
        frames.Add(new ViconFrame
        {
          Timestamp = DateTime.FromFileTimeUtc(BinaryPrimitives.ReadInt64LittleEndian(span[20..])), // Frame Time
          Offset = BinaryPrimitives.ReadInt32LittleEndian(span[68..]),
          Length = BinaryPrimitives.ReadInt32LittleEndian(span[64..]), // Frame Length
          ChannelNumber = channelNumber,
          ChannelName = channelName,
        });
      }
    }

    return new ViconIndex
    {
      MediaFile = mediaFile,
      Frames = frames,
    };
  }

  /// <summary>
  /// Takes 9 bytes at offset 8 of the metadata file. Their first 4 bytes, read big-endian, are the
  /// channel number, and all 9 bytes are the pattern searched for in GDEVIDEN.vbt, which is looked
  /// for below ParentDirectory(4) of the metadata directory.
  /// </summary>
  private static (uint ChannelNumber, string? ChannelName) ChannelData(FileInfo metadataFile)
  {
    using Stream metadata = metadataFile.OpenRead();

    // Find channel names 
    var channelNamesFile = metadataFile.Directory?.ParentDirectory(4)?.Search("GDEVIDEN.vbt", false).FirstOrDefault();

    metadata.Position = 8;
    byte[] buffer = new byte[9];
    metadata.ReadExactly(buffer);
    FuzzyByteArray searchPattern = buffer;
    uint channelNumber = BinaryPrimitives.ReadUInt32BigEndian(buffer);

    // With no names file, or when the pattern or the closing zero bytes are not found, only the
    // number is returned.
    if (channelNamesFile is null)
      return (channelNumber, null);

    using Stream namesStream = channelNamesFile.OpenRead();
    long found = DistanceBetween.Find(namesStream, 0, namesStream.Length, searchPattern);
    if (found < 0)
      return (channelNumber, null);
    // The search starts at 0, so the result is an absolute position; the name starts 40 bytes
    // after the match. Example: a match at 100 puts the name at 140, and zero bytes found 12 bytes
    // further give a 12-byte name.
    long position = found + 40;
    long length = DistanceBetween.Find(namesStream, position, namesStream.Length, NullBytes);
    if (length < 0)
      return (channelNumber, null);

    buffer = new byte[length];
    namesStream.Position = position;
    namesStream.ReadExactly(buffer);

    string channelName = ByteArrays.Ascii(buffer);

    return (channelNumber, channelName);
  }

  /// <summary>
  /// Four zero bytes mark the end of a channel name.
  /// </summary>
  private static FuzzyByteArray NullBytes { get; } = new byte[4];
}

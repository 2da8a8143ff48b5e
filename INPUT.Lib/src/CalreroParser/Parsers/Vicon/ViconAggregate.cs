/*
 * Recognises Vicon recordings, which are sibling files with extensions .0 (metadata), .1 (index)
 * and .2 (media), and carves them into audio or video segments. Aggregate(FileInfo) requires all
 * three siblings to exist and the .0 file to carry one of the expected header patterns, and
 * Aggregate(DirectoryInfo) reports a directory when any such set is found in it. Parse groups the
 * related files into channels, and Carve writes each channel into one temporary file using the
 * frame positions from ViconIndex. Audio frames are copied as they are under a WAV writer, and
 * video frames are rewritten by CopyFrame.
 */
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;
using INPUT.Lib.CalreroParser.Wave;
using INPUT.Lib.Utilities;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace INPUT.Lib.CalreroParser.Parsers.Vicon;

public class ViconAggregate : IAggregateFormat, IDirectoryFormat
{
  public string Name => "Vicon";

  /// <inheritdoc cref="IAggregateFormat.Supports" />
  public bool Supports(BaseFileInputNodeData nodeData)
  {
    // Same check Parse makes before it accepts the node data, so the two stay in step.
    return nodeData is
    {
      AggregateInfo: { MediaType: AggregateMediaType.Vicon, RelatedFiles.Count: > 0 }
    };
  }

  /// <inheritdoc cref="IAggregateFormat.Aggregate(DirectoryInfo)" />
  public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
  {
    // Searches with the recursive flag for .0 files and checks each one as a file set; if even one
    // set matches, the whole directory is yielded once, with an empty related list.
    if (
      directory.Search("*.0", true)
        .Select(Aggregate)
        .OfType<AggregatedFileInfo>() // Everything that actually is a match of files.
        .SelectMany(x => x.AggregatedFilePaths)
        .Select(x => new FileInfo(x.Path))
        .ToList() is not { Count: 0 })
      yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.Vicon, []);
  }

  /// <inheritdoc cref="IAggregateFormat.Aggregate(FileInfo)" />
  public AggregatedFileInfo? Aggregate(FileInfo file)
  {
    // The given file can be any of the three siblings, since only its extension is replaced.
    var metadataFile = file.WithExtension(".0");
    var indexFile = file.WithExtension(".1");
    var mediaFile = file.WithExtension(".2");
    // The header check runs last, so the .0 file is only opened once all three files are known to
    // exist.
    return IsViconMetadata(indexFile) && IsViconMetadata(mediaFile) && IsViconMetadata(metadataFile) && IsVicon(metadataFile)
      ? Aggregate(file, [metadataFile, indexFile, mediaFile])
      : null;
  }

  private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
  {
    return new AggregatedFileInfo(source.FullName, AggregateMediaType.Vicon, related.Select(x => new RelatedPath(x.FullName)));
  }

  /// <summary>
  /// Header patterns for the .0 file: one of the first two must sit at offset 0 and one of the last
  /// two at offset 26.
  /// </summary>
  private static ReadOnlyMemory<byte> Identifier1 { get; } = new byte[] { 0xC8, 0x01, 0x00, 0x00 };
  private static ReadOnlyMemory<byte> Identifier2 { get; } = new byte[] { 0xBC, 0x01, 0x00, 0x00 };
  private static ReadOnlyMemory<byte> Identifier3 { get; } = new byte[] { 0x00, 0x00, 0x7C, 0x00, 0x00, 0x00 };
  private static ReadOnlyMemory<byte> Identifier4 { get; } = new byte[] { 0x00, 0x00, 0x48, 0x00, 0x00, 0x00 };

  internal static bool IsVicon(FileInfo file)
  {
    using Stream stream = file.OpenRead();
    return (stream.MatchesPattern(Identifier1, 0) || stream.MatchesPattern(Identifier2, 0)) &&
           (stream.MatchesPattern(Identifier3, 26) || stream.MatchesPattern(Identifier4, 26));
  }

  internal static bool IsViconMetadata([NotNullWhen(true)] FileInfo? file)
  {
    return file is { Exists: true };
  }

  /// <inheritdoc cref="IAggregateFormat.Parse" />
  public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
  {
    // Rejects anything Supports would reject, binding the aggregate info for the steps below.
    if (nodeData is not { AggregateInfo: { MediaType: AggregateMediaType.Vicon, RelatedFiles.Count: > 0 } aggregateInfo })
      throw new ArgumentException($"The node data is not an {Name} aggregate.", nameof(nodeData));

    // Only files in a directory whose name contains "video" or "audio" are used. Grouping by base
    // name plus the audio flag puts together files of the same name from different directories,
    // and each group becomes one segment.
    var segments = aggregateInfo.RelatedFiles.WithCancellation(options.Cancellation)
      .Select(x => new FileInfo(x.Path))
      .Where(x => x.Directory?.Name is not null &&
                  (x.Directory.Name.Contains("video", StringComparison.InvariantCultureIgnoreCase) ||
                   x.Directory.Name.Contains("audio", StringComparison.InvariantCultureIgnoreCase)))
      .GroupBy(x => (Path.GetFileNameWithoutExtension(x.Name), IsAudio: x.Directory?.Name is not null &&
                                                                         x.Directory.Name.Contains("audio", StringComparison.InvariantCultureIgnoreCase)))
      .Select(group => Carve(group.Select(g => g), options, group.Key.IsAudio, options.Cancellation))
      .ToList();

    return Task.FromResult(new CalreroParseResult(nodeData.FilePath)
    {
      Status = CalreroParseResult.ParseResultStatus.Success,
      ParsedSegments = segments,
    });
  }

  private static CalreroParsedSegment Carve(IEnumerable<FileInfo> channelFiles, FormatCarvingOptions options, bool isAudio,
    CancellationToken cancellationToken)
  {
    // Each directory in the group holds one recording, and its .0/.1/.2 siblings are found from
    // the first file. Sorting by Start joins the recordings of a channel in time order; Start
    // reads the first frame, so each index needs at least one frame.
    var indexes = channelFiles
      .GroupBy(x => x.DirectoryName)
      .Select(group =>
      {
        cancellationToken.ThrowIfCancellationRequested();

        var first = group.First();
        var metadataFile = first.WithExtension(".0");
        var indexFile = first.WithExtension(".1");
        var mediaFile = first.WithExtension(".2");

        return metadataFile is not null && indexFile is not null && mediaFile is not null
          ? ViconIndex.Parse(metadataFile, indexFile, mediaFile, isAudio)
          : null;
      })
      .OfType<ViconIndex>()
      .OrderBy(index => index.Start)
      .ToList();

    // Each segment gets its own new random file under the temporary directory, and the segment's
    // FileLocation points to it.
    var outputFile = options.TemporaryDirectory.NewRandomFile();
    using Stream output = outputFile.Create();

    var segment = new CalreroParsedSegment
    {
      FileLocation = outputFile.FullName,
      SegmentType = isAudio ? CalreroParsedSegmentType.Audio : CalreroParsedSegmentType.Video
    };

    // Audio output gets an A-law WAV header through the writer; video output has no container and
    // is written straight to the stream.
    using var audioWaveWriter = segment.SegmentType == CalreroParsedSegmentType.Audio
      ? new WaveStreamWriter(output, new WavHeader(WavFormat.Alaw, 1, 8000, 8), false)
      : null;

    foreach (var index in indexes)
    {
      cancellationToken.ThrowIfCancellationRequested();

      using Stream media = index.MediaFile.OpenRead();
      using var mediaReader = new BinaryReader(media);

      foreach (var frame in index.Frames)
      {
        cancellationToken.ThrowIfCancellationRequested();

        // BytePosition is taken before the frame's bytes are written, so it marks where the frame
        // starts in the output file; OriginalOffset keeps its position in the .2 file.
        segment.Frames.Add(new CalreroParsedFrame
        {
          BytePosition = output.Position,
          Timestamp = frame.Timestamp,
          OriginalOffset = frame.Offset,
          FrameLength = (uint)frame.Length,
          ChannelName = frame.ChannelName,
          StreamIndex = (int)frame.ChannelNumber
        });

        // Audio frames are copied as raw bytes from the media offset. Video frames go through
        // CopyFrame, which rewrites their length prefixes.
        if (segment is { SegmentType: CalreroParsedSegmentType.Audio })
          media.CopyTo(output, frame.Offset, frame.Length);
        else
          CopyFrame(mediaReader, frame, output);
      }
    }

    // All frames of an index share one channel name, so the first frame's name stands for the
    // segment; with no frames it stays null.
    segment.ChannelName = segment.Frames.FirstOrDefault()?.ChannelName;
    return segment;
  }

  /// <summary>
  /// Rewrites one video frame, which is a run of units that each begin with a 4-byte little-endian
  /// length that counts those 4 bytes too. Each length is replaced by the NalHeader.Indicator bytes
  /// and followed by the unit body.
  /// </summary>
  private static void CopyFrame(BinaryReader reader, ViconFrame box, Stream output)
  {
    var stream = reader.BaseStream;
    // Reading is confined to the frame's byte range, from Offset to Offset + Length.
    stream.Position = box.Offset;
    long end = box.Offset + box.Length;

    while (stream.Position < end)
    {
      long length = reader.ReadInt32();
      // A zero length is skipped, and the next 4 bytes are read as a new length.
      if (length == 0)
        continue;

      // Stops on a length too small to cover its own prefix or one that would run past the frame.
      // Example: length 10 with at least 6 bytes left copies 6 body bytes.
      if (length < 4 || length - 4 > end - stream.Position)
        break;

      output.Write(NalHeader.Indicator.Span);
      stream.CopyTo(output, stream.Position, length - 4);
    }
  }
}

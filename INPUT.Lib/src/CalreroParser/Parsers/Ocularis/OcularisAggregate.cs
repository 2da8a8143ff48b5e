/*
 * Finds Ocularis recordings on disk and turns them into parsed segments. A recording is an .idx
 * index that carries the expected signature, plus a .bin video file, a .wav audio file or both,
 * all sharing its base name. Aggregate lists these files as related paths. Parse then groups the
 * paths back by base name and reads each index through OcularisIndex. It emits a video segment for
 * each .bin and an audio segment for each .wav, and Packets splits the video packets at the
 * offsets listed in the index.
 */
using System.Diagnostics.CodeAnalysis;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Format;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Ocularis;

public class OcularisAggregate : IAggregateFormat, IDirectoryFormat
{
    public string Name { get; } = "Ocularis";
    
    /// <summary>
    /// True only for Ocularis aggregates that list at least one related file; Parse applies the
    /// same test.
    /// </summary>
    public bool Supports(BaseFileInputNodeData? nodeData)
    {
        return nodeData is
               {
                   AggregateInfo.MediaType: AggregateMediaType.Ocularis, 
                   AggregateInfo.RelatedFiles.Count: not 0
               };
    }
    
    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // The collected list is only counted: if no .idx under the directory forms a valid
        // recording, nothing is yielded.
        if (directory
            .Search("*.idx", true)
            .Select(Aggregate)
            .OfType<AggregatedFileInfo>()
            .SelectMany(x => x.AggregatedFilePaths)
            .Select(x => new FileInfo(x.Path))
            .ToList()
            .Count == 0)
        {
            yield break;
        }

        // Otherwise one aggregate covers every file under the directory, in full-name order. Files
        // whose base-name group has no .idx are later skipped by Segments.
        yield return Aggregate(directory, directory.EnumerateFiles("*", SearchOption.AllDirectories).OrderBy(x => x.FullName));
    }
    
    public AggregatedFileInfo? Aggregate(FileInfo file)
    {
        bool Validate(FileInfo f)
        {
            using var stream = f.OpenRead();
            return stream.MatchesPattern(OcularisIndex.Signature);
        }
        
        var idxFile = file.WithExtension("idx");
        var binFile = file.WithExtension("bin");
        var wavFile = file.WithExtension("wav");
        // The exists checks run first, so the .idx is opened for the signature check only when it
        // exists and a .bin or .wav exists too.
        if (!Exists(idxFile) || (!Exists(binFile) && !Exists(wavFile)) || !Validate(idxFile))
        {
            return null;
        }
        
        return Aggregate(file, new FileInfo?[] { idxFile, binFile, wavFile }.OfType<FileInfo>().Where(Exists));
    }

    internal static bool Exists([NotNullWhen(true)] FileInfo? file)
    {
        return file is { Exists: true };
    }
    
    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
    {
        return new AggregatedFileInfo(source.FullName, AggregateMediaType.Ocularis, related
            .Select(x => new RelatedPath(x.FullName))
            .ToArray());
    }
    
    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (nodeData is not
            {
                AggregateInfo.MediaType: AggregateMediaType.Ocularis,
                AggregateInfo.RelatedFiles.Count: not 0
            } aggregateInfo)
        {
            throw new ArgumentException("The node data is not an " + Name + " aggregate.", nameof(nodeData));
        }
        
        // Missing files are dropped, then paths are grouped and ordered by base name
        // case-insensitively. Segments therefore come out in name order, with each group's video
        // before its audio.
        var parsedSegments = aggregateInfo.AggregateInfo.RelatedFiles
            .Where(x => File.Exists(x.Path))
            .GroupBy(x => Path.GetFileNameWithoutExtension(x.Path), StringComparer.OrdinalIgnoreCase)
            .OrderBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
            .SelectMany<IGrouping<string, RelatedPath>, CalreroParsedSegment>(x => Segments(x, options.Cancellation))
            .OfType<CalreroParsedSegment>()
            .ToList();
        return Task.FromResult(new CalreroParseResult(nodeData.OriginalFilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = parsedSegments
        });
    }
    
    private static OcularisIndex? Index(FileInfo file)
    {
        using var stream = file.OpenRead();
        return OcularisIndex.Parse(stream);
    }
    
    private IEnumerable<CalreroParsedSegment> Segments(
        IGrouping<string, RelatedPath> group,
        CancellationToken cancellationToken)
    {
        // Keys are extensions compared case-insensitively; two paths in one group with the same
        // extension make ToDictionary throw.
        var files = group
            .ToDictionary(f => Path.GetExtension(f.Path),
                          f => new FileInfo(f.Path),
                          StringComparer.OrdinalIgnoreCase);

        if (!files.TryGetValue(".idx", out var idxFile))
        {
            yield break; 
        }

        // OcularisIndex.Parse throws on a file without the signature rather than returning null.
        var index = Index(idxFile)!;

        if (files.TryGetValue(".bin", out var binFile))
            yield return Video(index, binFile, cancellationToken);

        if (files.TryGetValue(".wav", out var wavFile))
            yield return Audio(index, wavFile, cancellationToken);
    }

    private static CalreroParsedSegment Video(OcularisIndex index, FileInfo binFile, CancellationToken cancellationToken)
    {
        return new CalreroParsedSegment
        {
            ChannelName = index.Name,
            FileLocation = binFile.FullName,
            SegmentType = CalreroParsedSegmentType.Video,
            Frames = Packets(binFile, index, cancellationToken)
                .SelectMany(pair =>
                {
                    var (chunk, frames) = pair;
                    if (chunk.Duration == TimeSpan.Zero)
                    {
                        return frames;
                    }
                    // Example: a 1 s chunk with 4 frames gives a 250 ms step, so timestamps are
                    // start +0, +250, +500 and +750 ms. Zero-duration chunks, such as the default
                    // one before the first indexed offset, are left unchanged.
                    var step = chunk.Duration / frames.Count;
                    for (var i = 0; i < frames.Count; i++)
                    {
                        frames[i].Timestamp = chunk.Timestamp + step * i;
                    }
                    return frames;
                })
                .ToList()
        };
    }
    
    /// <summary>
    /// Audio frames record only each packet's byte position; no timestamps are assigned.
    /// </summary>
    private static CalreroParsedSegment Audio(OcularisIndex index, FileInfo wavFile, CancellationToken cancellationToken)
    {
        using var formatCtx = new FormatContext(wavFile);
        return new CalreroParsedSegment
        {
            ChannelName = index.Name,
            FileLocation = wavFile.FullName,
            SegmentType = CalreroParsedSegmentType.Audio,
            Frames = formatCtx.Packets(cancellationToken)
                .Select(packet => new CalreroParsedFrame
                {
                    BytePosition = packet.Position,
                    OriginalOffset = packet.Position
                })
                .ToList()
        };
    }
    
    /// <summary>
    /// Walks the .bin packets in order and cuts them into runs. Each time a packet's position
    /// matches an indexed chunk offset, the frames gathered so far are yielded with the previous
    /// chunk. The first pair uses a default chunk and may be empty. One list instance is cleared
    /// and reused, so callers must consume each pair's frames before advancing.
    /// </summary>
    internal static IEnumerable<(OcularisChunk Chunk, IReadOnlyList<CalreroParsedFrame> Frames)> Packets(
        FileInfo file,
        OcularisIndex index,
        CancellationToken cancellationToken)
    {
        using var formatCtx = new FormatContext(file);
        var frames = new List<CalreroParsedFrame>();
        var chunk = default(OcularisChunk);
        foreach (var packet in formatCtx.Packets(cancellationToken))
        {
            if (index.Chunks.TryGetValue(packet.Position, out var newChunk))
            {
                yield return (chunk, frames);
                frames.Clear();
                chunk = newChunk;
            }
            frames.Add(new CalreroParsedFrame
            {
                BytePosition = packet.Position,
                OriginalOffset = packet.Position
            });
        }
        yield return (chunk, frames);
    }
}

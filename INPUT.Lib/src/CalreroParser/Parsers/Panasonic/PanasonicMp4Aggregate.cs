/*
 * Finds Panasonic recordings and turns them into parsed segments. Directory aggregation accepts a
 * directory only if it holds a valid media file, an m.xml and a b.xml, while single-file
 * aggregation checks the file name and header bytes. Parse needs a Panasonic aggregate with
 * related files, the same test Supports makes. It groups the related media files into streams,
 * joins each stream with FFmpeg's concat demuxer into a temporary MP4, and reads segments from
 * that output. It then gives every segment the stream ID of the GPS track taken from the m.xml
 * files.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Norderio;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;

namespace INPUT.Lib.CalreroParser.Parsers.Panasonic;

public partial class PanasonicMp4Aggregate(IExternalTools externalTools, IProcessManager processManager) : IAggregateFormat, IDirectoryFormat
{
    /// <summary>
    /// Used only by ConcatSegments, which reads the FFmpeg path and launches it through the process
    /// manager.
    /// </summary>
    private readonly IExternalTools _ExternalTools = externalTools;
    private readonly IProcessManager _ProcessManager = processManager;

    public string Name => "PanasonicMp4";

    [GeneratedRegex(@".*_\d{3}b\.xml$", RegexOptions.IgnoreCase)]
    private static partial Regex BaseXmlFileRegex();

    [GeneratedRegex(@".*_\d{3}m\.xml$", RegexOptions.IgnoreCase)]
    private static partial Regex MetaXmlFileRegex();

    [GeneratedRegex(@".*_\d{3}[va]\.mp4$", RegexOptions.IgnoreCase)]
    private static partial Regex MediaFileRegex();

    [GeneratedRegex(@".*_\d{3}v\.mp4$", RegexOptions.IgnoreCase)]
    private static partial Regex VideoFileRegex();

    /// <summary>
    /// Splits a name such as "CAM1_S01_X_02_005v.mp4" into camera CAM1, session S01, channel 02 and
    /// order 005. The third part is matched but not captured. MediaFileRegex only checks the name
    /// ending, so a name can pass it and still fail here.
    /// </summary>
    [GeneratedRegex(@"^(?<camera>[^_]+)_(?<session>[^_]+)_[^_]+_(?<channel>\d{2})_(?<order>\d{3})[va]\.mp4$", RegexOptions.IgnoreCase)]
    private static partial Regex PanasonicMediaFileNameRegex();

    public bool Supports(BaseFileInputNodeData nodeData)
    {
        return nodeData?.AggregateInfo?.MediaType == AggregateMediaType.Panasonic && nodeData.AggregateInfo.RelatedFiles?.Count > 0;
    }

    public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
    {
        // Select calls the FileInfo overload, which returns null for files that fail validation,
        // and OfType drops those nulls.
        var mp4Files = directory.Search("*.mp4", true)
            .Where(_ => MediaFileRegex().IsMatch(_.Name))
            .Select(Aggregate)
            .OfType<AggregatedFileInfo>()
            .ToList();

        var xmlFiles = directory.Search("*.xml", true)
            .ToList();

        var metaXmlFiles = xmlFiles
            .Where(_ => MetaXmlFileRegex().IsMatch(_.Name))
            .ToList();

        // A b.xml file only has to exist; its contents are never read.
        var hasBaseXml = xmlFiles.Any(_ => BaseXmlFileRegex().IsMatch(_.Name));

        // A directory counts only when it holds at least one valid media file, at least one m.xml
        // and at least one b.xml. The result lists no related files, so AggregatedFileInfo fills
        // it with every file below the directory.
        if (mp4Files.Count != 0 && metaXmlFiles.Count != 0 && hasBaseXml)
        {
            yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.Panasonic, []);
        }
    }

    public AggregatedFileInfo? Aggregate(FileInfo mediafile)
    {
        // A file is accepted only if its name matches the full Panasonic pattern and the stream
        // matches "ftyp" at offset 4 and "PAN" at offset 485.
        bool Validate(FileInfo file)
        {
            if (!PanasonicMediaFileNameRegex().IsMatch(file.Name))
                return false;

            using var fs = file.OpenRead();
            return fs.MatchesPattern("ftyp"u8, 4) && fs.MatchesPattern("PAN"u8, 485);
        }

        // Exists runs first, so Validate never tries to open a missing file.
        if (!Exists(mediafile) || !Validate(mediafile))
            return null;

        // A single file is its own source and its only related file.
        return Aggregate(mediafile, [mediafile]);
    }

    private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
    {
        return new AggregatedFileInfo(
            source.FullName,
            AggregateMediaType.Panasonic,
            related.Select(x => new RelatedPath(x.FullName))
        );
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData? nodeData, FormatCarvingOptions options)
    {
        // Parse accepts exactly the nodes that Supports accepts. Any other node throws instead of
        // returning a failed result.
        if (nodeData?.AggregateInfo is not { MediaType: AggregateMediaType.Panasonic, RelatedFiles.Count: > 0 } aggregateInfo)
            throw new ArgumentException("The node data is not a " + Name + " aggregate.", nameof(nodeData));

        (List<CalreroParsedSegment> segments, CalreroParsedGpsSegment? gps) = await GetSegments(aggregateInfo.RelatedFiles, options);

        return new CalreroParseResult(nodeData.FilePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments,
            ParsedGpsSegments = { gps }
        };
    }

    private async Task<(List<CalreroParsedSegment> Segments, CalreroParsedGpsSegment? Gps)> GetSegments(
        IReadOnlyList<RelatedPath> related,
        FormatCarvingOptions options)
    {
        var segments = new List<CalreroParsedSegment>();
        var tempDir = options.TemporaryDirectory;

        // Collect metadata XML files
        var xmlFiles = related
            .Select(r => new FileInfo(r.Path))
            .Where(f => MetaXmlFileRegex().IsMatch(f.Name))
            .ToList();

        // Collect video/audio media files, group them by channel and kind, sort them by sequence order
        var mediaByChannel = related
            .Select(r => new FileInfo(r.Path))
            .Where(f => MediaFileRegex().IsMatch(f.Name))
            .Select(f =>
            {
                var match = PanasonicMediaFileNameRegex().Match(f.Name);
                return (File: f, Match: match);
            })
            .GroupBy(x => (StreamId: x.Match.Success
                ? $"{x.Match.Groups["camera"].Value}_{x.Match.Groups["session"].Value}_{x.Match.Groups["channel"].Value}"
                : x.File.Name, IsVideo: VideoFileRegex().IsMatch(x.File.Name)))
            .ToDictionary(
                g => g.Key,
                g => g
                    .OrderBy(x => x.Match.Success ? int.Parse(x.Match.Groups["order"].Value, System.Globalization.CultureInfo.InvariantCulture) : 0)
                    .Select(x => x.File)
                    .ToList()
            );

        // The IsVideo part of the key is discarded here; the video test is made again on the first
        // file's name.
        foreach (((string streamId, _), List<FileInfo> mediaFiles) in mediaByChannel)
        {
            options.Cancellation.ThrowIfCancellationRequested();
            if (mediaFiles.Count == 0)
                continue;

            // concat demuxer list file for FFmpeg
            var tempFileList = tempDir.NewRandomFile().FullName;
            await File.WriteAllLinesAsync(
                tempFileList,
                mediaFiles.Select(f => $"file '{f.FullName.Replace("'", "'\\''", StringComparison.Ordinal)}'"),
                options.Cancellation);

            options.Cancellation.ThrowIfCancellationRequested();

            // Start time and channel name from the first media file's embedded XML
            var firstXml = PanasonicMp4Xml.GetEmbeddedXml(mediaFiles[0]);
            DateTime? startTime = PanasonicMp4Xml.GetStartTime(firstXml);
            string channelName = PanasonicMp4Xml.GetChannelName(firstXml, streamId) ?? streamId;

            // Video pass
            if (VideoFileRegex().IsMatch(mediaFiles[0].Name))
            {
                segments.AddRange(await ConcatSegments(tempFileList, "-c:v copy -an -f mp4", startTime, channelName, options));
            }

            // Audio pass
            segments.AddRange(await ConcatSegments(tempFileList, "-c:a copy -vn -f mp4", startTime, channelName, options));
        }

        // GPS points from every m.xml file form one track, and its StreamId is stamped on every
        // segment from every stream.
        var pi = PanasonicMp4Xml.ParseGps(xmlFiles, options.Cancellation);
        foreach (var segment in segments)
        {
            options.Cancellation.ThrowIfCancellationRequested();
            segment.GpsStreamId = pi.StreamId;
        }

        return (segments, pi);
    }

    private async Task<List<CalreroParsedSegment>> ConcatSegments(
        string tempFileList,
        string ffmpegArgs,
        DateTime? startTime,
        string channelName,
        FormatCarvingOptions options)
    {
        DirectoryInfo tempDir = options.TemporaryDirectory;
        // Each call writes to a new random file, so the video and audio passes never overwrite
        // each other's output.
        var outputFile = tempDir.NewRandomFile();

        var ffmpeg = _ExternalTools.FFmpeg;
        // The tool path is checked before anything is launched.
        if (string.IsNullOrEmpty(ffmpeg))
            throw new InvalidOperationException("FFmpeg is not available on this system.");

        var exitCode = await _ProcessManager.RunProcessAsync(
            ffmpeg,
            $"-f concat -safe 0 -i \"{tempFileList}\" {ffmpegArgs} \"{outputFile.FullName}\"",
            _ => { },
            options.Cancellation,
            new()
            {
                WorkingDirectory = tempDir.FullName,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });

        if (exitCode != 0)
            throw new InvalidOperationException($"ffmpeg exited with code {exitCode}.");

        using var stream = outputFile.OpenRead();

        // ToList reads every segment before the stream is disposed at the end of the method.
        var parsedSegments = stream.ToCalreroSegments(startTime, options.Cancellation).ToList();

        foreach (var segment in parsedSegments)
        {
            options.Cancellation.ThrowIfCancellationRequested();
            // Segments point at the temporary output, not at the source files, so that file has to
            // stay on disk for as long as the segments are used.
            segment.FileLocation = outputFile.FullName;
            segment.ChannelName = channelName;
        }

        return parsedSegments;
    }

    /// <summary>
    /// NotNullWhen(true) tells the compiler that file is non-null once this returns true, which is
    /// why Aggregate can use it without another check.
    /// </summary>
    internal static bool Exists([NotNullWhen(true)] FileInfo? file) => file != null && file.Exists;
}

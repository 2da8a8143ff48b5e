/*
 * Recognises one DAT layout and turns it into decoded segments, a merged output or a single
 * preview image. A file matches when the registered format "dat_m4data0202" matches its first
 * identifier and a fixed four-byte pattern does not occur in the range (0, 0x5000). Parse runs the
 * shared frame processor over the file, groups the frames by stream index and has a
 * PFrameProcessor decode each group's byte ranges into its own temporary file. Process runs Parse
 * inside a temporary directory, then sorts, merges and posts the result. Preview decodes only the
 * first frame found.
 */
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Properties;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.ObjectModel;

namespace INPUT.Lib.CalreroParser.Parsers.DAT;

/// <summary>
/// Serves as both a transcode format and a file format; all collaborators come from the primary
/// constructor.
/// </summary>
public class DATFormat(ITempFileManager tempFileManager, 
    IMergeStreamsService mergeStreams, 
    IOptions<ConversionRuntimeConfiguration> options,
    IFileFormatCollection formatCollection,
    IFrameProcessor frameProcessor,
    CommunityToolkit.Mvvm.Messaging.IMessenger messenger,
    ILocalizer stringLocalizer,
    ILogger<DATFormat> logger) : ITranscodeFormat, IFileFormat
{
    /// <summary>
    /// Fields copied from the primary-constructor parameters; none is reassigned in this class.
    /// </summary>
    private ITempFileManager _tempFileManager = tempFileManager;
    private IMergeStreamsService _mergeStreams = mergeStreams;
    private IOptions<ConversionRuntimeConfiguration> _options = options;
    private IFileFormatCollection _formatCollection = formatCollection;
    private IFrameProcessor _frameProcessor = frameProcessor;
    private CommunityToolkit.Mvvm.Messaging.IMessenger _messenger = messenger;
    private ILocalizer _stringLocalizer = stringLocalizer;
    private ILogger<DATFormat> _logger = logger;

    public string Name => "DAT";

    /// <summary>
    /// Returns Unknown when the path does not resolve to an existing file or the private Supports
    /// check fails; the option gate in the interface Supports is not consulted here.
    /// </summary>
    public DvrFileInfo GetInfo(FileInputNodeData nodeData)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) ||
            info is not FileInfo file || !file.Exists)
            return DvrFileInfo.Unknown;

        using Stream stream = file.OpenRead();

        return Supports(stream) ? new(nodeData, Name) : DvrFileInfo.Unknown;
    }

    /// <summary>
    /// Explicit interface member: callers going through IFileFormat get false whenever
    /// PreferParsedFormats is off, even if the bytes match.
    /// </summary>
    bool IFileFormat.Supports(Stream stream) => 
        _options.Value.PreferParsedFormats && 
        Supports(stream);

    private bool Supports(Stream stream)
    {
        // A missing named format makes the file unsupported rather than throwing; otherwise the
        // header must match and any occurrence of the four-byte pattern in the given range rejects
        // the file.
        var format = _formatCollection.GetNamedFormat("dat_m4data0202");
        return format is not null && format.IsFileMatch(format.FormatIdentifiers[0], stream) && 
            !CustomParserHelpers.ContainsPattern(stream, new byte[] { 0x00, 0x00, 0x01, 0x67 }, (0, 0x5000));
    }

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Throws InvalidOperationException both for a missing file and for an unregistered named
        // format.
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) ||
            info is not FileInfo file || !file.Exists ||
            _formatCollection.GetNamedFormat("dat_m4data0202") is not { } format)
            throw new InvalidOperationException(Name + " cannot convert " + nodeData.FilePath);

        // One decoder instance is reused for every stream group.
        PFrameProcessor pframeProcessor = new();

        List<CalreroParsedSegment> segments = [];

        using Stream stream = file.OpenRead();

        var frames = _frameProcessor.Process(stream, format, options.Cancellation);

        // The frame sequence is materialised once before grouping, and GroupBy keeps groups in
        // order of first appearance.
        foreach (var stream_frames in frames.ToList().GroupBy(x => x.StreamIndex))
        {
            List<CalreroParsedFrame> results = [];
            results.AddRange(stream_frames);

            IReadOnlyList<CalreroParsedFrame> readOnly = new ReadOnlyCollection<CalreroParsedFrame>(results);

            List<IPFrameProcessor.FrameInfo> frameInfo = [];
            // Each frame becomes a byte range plus a reference flag; a null start or end makes the
            // lifted subtraction null and throws InvalidDataException. Example: start 1000, end
            // 1400 gives length 400.
            frameInfo.AddRange(readOnly.Select(x =>
                new IPFrameProcessor.FrameInfo(file, x.StartOfVideo ?? throw new InvalidDataException(),
                    (uint)(x.EndOfVideo - x.StartOfVideo ?? throw new InvalidDataException()), x.FrameType == CalreroParsedFrame.FrameTypes.Reference)));

            IReadOnlyList<IPFrameProcessor.FrameInfo> frameInfoList = new ReadOnlyCollection<IPFrameProcessor.FrameInfo>(frameInfo);
            // Each group decodes into its own random file inside the carving options' temporary
            // directory.
            var finalFile = options.TemporaryDirectory.NewRandomFile();

            var decoded = pframeProcessor.Decode(frameInfoList, finalFile);

            // GroupBy never yields an empty group, so index 0 always exists.
            decoded.ChannelName = readOnly[0].ChannelName;

            // Zip pairs frames by position and stops at the shorter list, so if the decoder
            // returns fewer frames the extra input timestamps are dropped.
            readOnly.Zip(decoded.Frames).ForEach(pair =>
            {
                var (inputFrame, decodedFrame) = pair;
                decodedFrame.Timestamp = inputFrame.Timestamp;
            });


            segments.Add(decoded);
        }


        // Segments are returned in group order; sorting happens in Process.
        return new CalreroParseResult(file.FullName, null)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments
        };
    }

    /// <summary>
    /// Parsing, sorting, merging and posting all run inside the callback, so the temporary files
    /// Parse creates live under the directory DoInTempDirectory supplies.
    /// </summary>
    public async Task<bool> Process(FileInputNodeData fileNode, DirectoryInfo outputDirectory, CancellationToken cancellationToken)
    {
        await _tempFileManager.DoInTempDirectory(async (DirectoryInfo temp) =>
        {
            FormatCarvingOptions options = new(temp);
            var parseResult = await Parse(fileNode, options).ConfigureAwait(false);
            parseResult.SortSegments();

            await _mergeStreams.MergeStreams(parseResult, cancellationToken: cancellationToken).ConfigureAwait(false);

            parseResult.SendToFileList(fileNode, outputDirectory, _messenger, _stringLocalizer);
        }, _logger).ConfigureAwait(false);


        return true;
    }

    /// <summary>
    /// Throws like Parse when the file or named format is missing, and returns null when no usable
    /// first frame exists.
    /// </summary>
    public async Task<Stream?> Preview(FileInputNodeData nodeData, CancellationToken token)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) ||
            info is not FileInfo file || !file.Exists ||
            _formatCollection.GetNamedFormat("dat_m4data0202") is not { } format)
            throw new InvalidOperationException(Name + " cannot convert " + nodeData.FilePath);

        using Stream stream = file.OpenRead();

        // The whole file is processed even though only the first frame is used.
        var frames = _frameProcessor.Process(stream, format, token).ToList();

        if (frames is null || frames.Count < 1 || frames[0] is null || frames[0].StartOfVideo is null || frames[0].EndOfVideo is null)
            return null;

        var startPosition = frames[0].StartOfVideo!.Value;
        var endPosition = frames[0].EndOfVideo!.Value;

        // Exposes only the first frame's bytes as the input; for example, start 0x200 and end
        // 0x1200 give a 0x1000-byte slice.
        using var slice = new SliceStream(stream, startPosition, endPosition - startPosition);

        using var formatContext = new FormatContext(slice);

        FileInfo rndTempFile = new DirectoryInfo(_tempFileManager.GetTempDirectory()).NewRandomFile();

        using (FormatContext outputFileContext =
        new(OutputFormat.Image, rndTempFile))
        {
            // The output image takes its size from the first input stream's width and height.
            outputFileContext.AddImageStream(
                new Size(formatContext.Streams[0].CodecParameters.Width,
                         formatContext.Streams[0].CodecParameters.Height));

            try
            {
                outputFileContext.WriteHeader();

                formatContext.Transcode(formatContext.Streams[0], outputFileContext.Streams[0])
                    .ForEach(pkt =>
                    {
                        outputFileContext.WriteFrame(ref pkt);
                    });
            }
            finally
            {
                // The trailer is written in finally, so it is attempted even when transcoding
                // throws.
                outputFileContext.WriteTrailer();
            }
        }

        // Read back only after the output context's using block has disposed it.
        return await rndTempFile.ToMemory(token).ConfigureAwait(false);
    }
}

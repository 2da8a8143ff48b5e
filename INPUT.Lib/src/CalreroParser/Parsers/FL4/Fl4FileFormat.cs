/*
 * Turns an Image Vault aggregate into playable output. Its frames are split per input and codec,
 * and each group is rebuilt by a codec-specific parser into a temporary file. The resulting
 * segments are then sorted, merged and sent to the file list, all inside one temporary directory
 * set up by Process. Preview decodes the first video frame into an image held in memory.
 */
using System.Collections.Concurrent;
using Norderio.Ffmpeg.Channels;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Models;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FL4.Codecs;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Properties;

namespace INPUT.Lib.CalreroParser.Parsers.FL4;

public class Fl4FileFormat(
    ITempFileManager tempFileManager
    , IMergeStreamsService mergeStreams
    , IOptions<ConversionRuntimeConfiguration> options
    , IMessenger messenger
    , ILocalizer stringLocalizer
    , ILogger<Fl4FileFormat> logger
) : ITranscodeFormat, IDirectoryFormat, IFormat
{
    public string Name => "Image Vault";
    public IEnumerable<string> KnownExtensions => ["fl4"];

    bool IDirectoryFormat.Supports(BaseFileInputNodeData nodeData)
    {
        // MPEG-4 content is claimed only when the configuration prefers parsed formats; otherwise
        // a single MPEG-4 frame makes this format decline the aggregate.
        return nodeData is { AggregateInfo.MediaType: AggregateMediaType.Fl4 }
               && (options.Value.PreferParsedFormats || nodeData.Frames().All(x => x.CodecType != Fl4Codec.Mpeg4));
    }

    public DvrFileInfo GetInfo(FileInputNodeData nodeData)
    {
        return nodeData is { AggregateInfo.MediaType: AggregateMediaType.Fl4 }
            ? new DvrFileInfo(nodeData, Name)
            : DvrFileInfo.Unknown;
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        // Grouping keeps the capture-time order inside each group, so each parser gets one input's
        // frames of one codec in time order; for example, input 2 with H.264 and PCM frames
        // becomes two groups.
        var frameGroups = nodeData.Frames()
            .WithCancellation(options.Cancellation)
            .OrderBy(x => x.CaptureDateTime)
            .GroupBy(x => (x.InputId, x.CodecType))
            .ToList();
        var channels = nodeData.Channels();
        var segments = new ConcurrentBag<CalreroParsedSegment>();
        Parallel.ForEach(frameGroups, new ParallelOptions { CancellationToken = options.Cancellation}, group =>
        {
            Fl4InputStreamBase? parser = group.Key.CodecType switch
            {
                Fl4Codec.Pcm => new Fl4Audio(),
                Fl4Codec.Mpeg4 => new Fl4Mpeg(),
                Fl4Codec.H264 => new Fl4H264(),
                _ => default
            };
            // Codecs without a parser are skipped and produce no segment.
            if (parser == null)
            {
                return;
            }

            // Each group writes to its own random file in the carving directory, so parallel
            // parsers do not share an output.
            var info = options.TemporaryDirectory.NewRandomFile();
            var outputFile = parser.Parse(group, info);
            // Frames are tagged with their input id so merging can tell the streams apart; the
            // channel name stays null when the input has no entry.
            outputFile.Frames.ForEach(x => x.StreamIndex = group.Key.InputId);
            outputFile.FileLocation = info.FullName;
            outputFile.ChannelName = channels.TryGetValue(group.Key.InputId, out var channel) ? channel : null;
            // The bag's order depends on thread scheduling, which is why Process sorts the
            // segments before merging.
            segments.Add(outputFile);
        });

        return Task.FromResult(new CalreroParseResult(nodeData.FilePath, Name)
        {
            Detected = true,
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = segments.ToList()
        });
    }

    public async Task<bool> Process(FileInputNodeData fileNode, DirectoryInfo outputDirectory, CancellationToken cancellationToken)
    {
        // Parsing, sorting, merging and listing all run inside this callback, so they work on the
        // same temporary directory.
        await tempFileManager.DoInTempDirectory(async temp =>
        {
            var options = new FormatCarvingOptions(temp);
            var parseResult = await Parse(fileNode, options).ConfigureAwait(false);
            parseResult.SortSegments();

            await mergeStreams.MergeStreams(parseResult, cancellationToken: cancellationToken).ConfigureAwait(false);
            parseResult.SendToFileList(fileNode, outputDirectory, messenger, stringLocalizer);
        }, logger).ConfigureAwait(false);

        // Returns true once the callback completes; nothing from the parse result affects it.
        return true;
    }

    public async Task<Stream?> Preview(FileInputNodeData fileNode, CancellationToken token)
    {
        return await Task.Run(async () =>
        {
            // Only MPEG-4 or H.264 frames are considered; if there are none, the preview is null.
            var frame = fileNode.Frames().FirstOrDefault(x => x.CodecType is Fl4Codec.Mpeg4 or Fl4Codec.H264);
            if (frame == null)
            {
                return default;
            }
            var area = await frame.Read(token).ConfigureAwait(false);
            using var fileStream = area.AsStream();
            using var input = new FormatContext(fileStream);
            if (input == null)
            {
                return null;
            }
            // Transcode the first frame into a temporary image file
            var file = new DirectoryInfo(tempFileManager.GetTempDirectory()).NewRandomFile();
            using (var output = new FormatContext(OutputFormat.Image, file))
            {
                // The output size comes from the frame's own recorded dimensions.
                output.AddImageStream(new Size(frame.WidthOrSamplingFreq, frame.HeightOtBitsPerSample));
                output.WriteHeader();
                try
                {
                    input.Transcode(input.Streams[0], output.Streams[0])
                        .ForEach(pkt => output.WriteFrame(ref pkt));
                }
                finally
                {
                    // The trailer is written even when transcoding throws, so the image file is
                    // finished before it is read back.
                    output.WriteTrailer();
                }
            }

            // The image is copied into memory and returned as the preview stream.
            return await file.ToMemory(token).ConfigureAwait(false);
        }, token).ConfigureAwait(false);
    }
}

/*
 * Recognises video files whose audio or video streams carry a codec tag from a fixed table of
 * codes, and converts them to AVI files with ffmpeg. GetInfo opens the file, scans its streams
 * through DetectManufacturer and, on a match, marks the node as transcoded and reports the matched
 * name. Process gives each audio or video stream its own input, re-encodes tagged streams and
 * copies the rest, runs the FFmpegX86 tool, and announces the output file through the messenger.
 * Preview renders one frame to a bitmap in a temporary directory and returns it as a stream.
 */
using Stream = System.IO.Stream;
  using System.Runtime.Versioning;
  using Norderio.Ffmpeg;
  using Norderio.Ffmpeg.Format;
  using Norderio.Ffmpeg.Util;
  using CommunityToolkit.Mvvm.Messaging;
  using CommunityToolkit.Diagnostics;
  using INPUT.Lib.Arguments;
  using INPUT.Lib.Arguments.Builders;
  using INPUT.Lib.Arguments.ComplexFilterArguments;
  using INPUT.Lib.Arguments.Interfaces;
  using INPUT.Lib.Extensions;
  using INPUT.Lib.FileList;
  using INPUT.Lib.Localization;
  using INPUT.Lib.Messages;
  using INPUT.Lib.Models;
  using INPUT.Lib.NodeData;
  using INPUT.Lib.Properties;
  using INPUT.Lib.Services;
  using INPUT.Lib.Utilities;
  using Microsoft.Extensions.Logging;
  using Microsoft.Extensions.Logging.Abstractions;
  using System.Buffers.Binary;
  using System.Diagnostics;
  using INPUT.Lib.Ffmpeg;
  using INPUT.Lib.Settings;
  using Size = Norderio.Ffmpeg.Models.Size;

namespace INPUT.Lib.CalreroParser.DirectShow;

[SupportedOSPlatform("Windows")]
[Localization(LocalizationKey.ForceInputCodec_DirectShow_Text)]
public class DirectShowFileFormat : ITranscodeFormat
{
    /// <summary>
    /// Keyed by the codec tag that ffmpeg reports for a stream, and built once, on first use of the
    /// type. Several tags map to the same name, and one key is a plain number rather than a
    /// four-character code.
    /// </summary>
    private static Dictionary<UInt32, string> Manufacturer { get; } = BuildManufacturerPairs();

    private static Dictionary<UInt32, string> BuildManufacturerPairs()
    {
        // Packs the four ASCII bytes of a code into a uint read little-endian, so the first
        // character lands in the lowest byte, the same layout ffmpeg uses for codec tags.
        UInt32 Cc(string s)
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(System.Text.Encoding.ASCII.GetBytes(s));
        }
        
        return new Dictionary<UInt32, string>
        {
            { Cc("GEOV"), "GeoVision" },
            { Cc("GAVC"), "GeoVision" },
            { Cc("G264"), "GeoVision" },
            { Cc("GMP4"), "GeoVision" },
            { Cc("GM40"), "GeoVision" },
            { Cc("GEOX"), "GeoVision" },
            { Cc("GHEC"), "GeoVision" },
            { Cc("MNM4"), "March Networks" },
            {  666, "March Networks" },
            { Cc("IMM4"), "Infinity CCTV" },
            { Cc("IMM5"), "Infinity CCTV" },
            { Cc("IMM6"), "Infinity CCTV" }
        };

    }
    
    public string Name => "DirectShow";
    private IProcessManager ProcessManager { get; }
    private ITempFileManager TempFileManager { get; }
    private ILogger<DirectShowFileFormat> Logger { get; }
    private IMessenger Messenger {get;}
    private ILocalizer StringLocalizer { get;  }
    private IExternalTools Tools { get; }
    private IFfmpegService FfmpegService { get; }

    public DirectShowFileFormat(
        IProcessManager processManager, 
        ITempFileManager tempFileManager,
        IMessenger messenger,
        ILocalizer stringLocalizer,
        IExternalTools tools,
        IFfmpegService ffmpegService,
        ILogger<DirectShowFileFormat> logger)
    {
        ProcessManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
        TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        Tools = tools ?? throw new ArgumentNullException(nameof(tools));
        FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));
    }

    public DvrFileInfo GetInfo(FileInputNodeData nodeData)
    {
        // Anything that is not an existing regular file, including a directory or a path
        // PathHelper cannot resolve, yields Unknown without opening a stream.
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info)
            || info is not FileInfo {Exists:true} file)
        {
            return DvrFileInfo.Unknown;
        }

        using var input = file.OpenRead();
        var manufacturer = DetectManufacturer(input);

        if (manufacturer != null)
        {
            // Only a recognised tag changes the node's state; for unknown files the node is left
            // as it was.
            nodeData.PreProcessedState = PreProcessedState.Transcoded;
            return new DvrFileInfo(nodeData, manufacturer);
        }
        return DvrFileInfo.Unknown;
    }

    /// <summary>
    /// Returns the name for the first stream, in container order, whose codec tag is in the table.
    /// An InvalidDataException from FormatContext counts as no match and gives null; other
    /// exceptions reach the caller.
    /// </summary>
    private static string? DetectManufacturer(Stream input)
    {
        try
        {
            using var format = new FormatContext(input);
            foreach (var stream in format.Streams)
            {
                if (Manufacturer.TryGetValue(stream.CodecParameters.CodecTag, out var manufacturer))
                {
                    return manufacturer;
                }
            }
        }
        catch (InvalidDataException)
        {
            
        }

        return null;
    }

    /// <summary>
    /// Returns true only when ffmpeg exits with code 0. IsActive is set for the whole run and reset
    /// in the finally block, even if an exception escapes.
    /// </summary>
    public async Task<bool> Process(FileInputNodeData fileNode, DirectoryInfo outputDirectory, CancellationToken cancellationToken)
    {
       
        Guard.IsNotNull(fileNode);
        Guard.IsNotNull(outputDirectory);
        try
        {
            fileNode.IsActive = true;
            outputDirectory.Create();
            string outputFile =
                PathHelper.GetUniqueFileName(Path.Combine(outputDirectory.FullName, GetOutFilename(fileNode.FilePath,"avi")));
            var args = new List<IOption>();
             
            using var format = FfmpegService.LoadFile(fileNode.FilePath);
            if (format == null)
            {
                Logger.LogError("Failed to open file for processing: {FilePath}", fileNode.FilePath);
            }
            // Counts only audio and video streams, so streams of any other type leave no gap in
            // the input numbering.
            var streamIndex = 0;
            

            // If the file cannot be opened the loop is skipped, so ffmpeg still
            // runs with only the output arguments and its exit code decides the result.
            if (format != null)
            foreach (var stream in format.Streams)
            {
                var mediaType = stream.CodecParameters.CodecType;
                if (mediaType is MediaType.Audio or MediaType.Video)
                {
                    // Decided per stream, so one file can mix tagged streams, which are read
                    // through AviSynth and re-encoded, with untagged streams, which are read
                    // directly and stream-copied.
                    var hasManufacture = Manufacturer.TryGetValue(stream.CodecParameters.CodecTag, out _);
                    
                    args.Add(hasManufacture
                        ? new AviSynthInputFileArgument(fileNode.FilePath)
                        : new InputFileArgument(fileNode.FilePath));
                    // Each selected stream gets its own copy of the input file, so the first label
                    // number counts the inputs added so far and stream.Index picks the stream
                    // inside that input. For example, video at index 0 and audio at index 1 give
                    // labels (0,0) and (1,1).
                    args.Add(new MapLabelArgument(new StreamInputLinkLabel(streamIndex++, stream.Index, StreamTypes.All, null)));
                    if (stream.CodecParameters.CodecType == MediaType.Audio )
                    {
                        // Tagged audio is decoded to 16-bit little-endian PCM; untagged audio is
                        // copied unchanged.
                        args.Add(hasManufacture ? 
                            new AudioCodecArgument("pcm_s16le") : 
                            AudioCodecArgument.Copy);
                    }
                    else if (stream.CodecParameters.CodecType == MediaType.Video)
                    {
                        // Tagged video is re-encoded with libx264 using the ultrafast preset and a
                        // compression value of 0; any other video is copied.
                        if (hasManufacture)
                        {
                            args.Add(new VideoCodecArgument("libx264"));
                            args.Add(new H264CompressionArgument(0));
                            args.Add(new H264PresetArgument("ultrafast"));
                        }
                        else
                        {
                            args.Add(VideoCodecArgument.Copy);
                        }
                    }
                    
                }
               
            }
            
            // Output options come after all inputs and maps, and force the AVI container whatever
            // the input container was.
            args.AddRange(
            [
                new ForceOutputCodecArgument("avi"),
                new OutputArgument(outputFile)
            ]);

            var builder = new FfmpegArgumentBuilder();
            var argument = builder.GetArgument(args, new UseAviSynthArgumentModifier(TempFileManager, Logger));

            var ffmpegexe = Tools.FFmpegX86;
            
            var isDiskFull = false;
            // ffmpeg output lines are scanned as they arrive. A case-insensitive match on the
            // out-of-space text sets isDiskFull, which is only acted on after a non-zero exit.
            var exitCode = await ProcessManager.RunProcessAsync(ffmpegexe, argument, line =>
        {
            if (line.Contains("No space left on device", StringComparison.InvariantCultureIgnoreCase))
            {
                isDiskFull = true;
            }
        }, cancellationToken).ConfigureAwait(false);
        if(exitCode == 0)
        {
            // On success the new file is announced under the localized processed-items group, with
            // the source path passed along with it.
            Messenger.Send(new AddFileMessage(new FileInfo(outputFile), StringLocalizer.GetString(LocalizationKey.FileLoader_ProcessedItemsGroupName_Text) , fileNode.FilePath));
            return true;
        }
        if (isDiskFull)
        {
            Messenger.Send(new DiskFullMessage());
        }
        // Every failure logs the full argument string; a disk-full failure also sends
        // DiskFullMessage first.
        Logger.LogError("Ffmpeg exited with code {ExitCode} using arguments: {Argument}", exitCode, argument);
        return false;
        }
        finally
        {
            fileNode.IsActive = false;
        }
    }

    /// <summary>
    /// Returns null when the file is missing, when ffmpeg fails, or when it writes no frame. Unlike
    /// Process, it always uses an AviSynth input, whether or not the file carries a recognised tag.
    /// </summary>
    public async Task<Stream?> Preview(FileInputNodeData fileNode, CancellationToken token)
    {
        var file = new FileInfo(fileNode.FilePath);
        if (!file.Exists)
        {
            return null;
        }

        return await TempFileManager
            .DoInTempDirectory(async tempDir =>
            {
                // The %05d.bmp pattern with the image2 muxer and a one-frame limit yields a single
                // numbered bitmap, such as 00001.bmp, in the temp directory.
                var args = new List<IOption>(2)
                {
                    new AviSynthInputFileArgument(file.FullName),
                    new OutputArgument(tempDir.FullName + "\\%05d.bmp")
                    {
                        ModifierArguments =
                        {
                            new ForceOutputCodecArgument("image2"),
                            new LimitVideoFramesArgument(1)
                        }
                    }
                };
                var builder = new FfmpegArgumentBuilder();
                // NullLogger is passed here, so the modifier logs nothing during previews, while
                // Process gives it the class logger.
                var argument = builder.GetArgument(args , new UseAviSynthArgumentModifier(TempFileManager,NullLogger.Instance));

                var ffmpegexe = Tools.FFmpegX86;
                FileInfo? frame;
                // The directory is only searched after a zero exit code, and the first file found
                // is taken, since the frame limit allows only one.
                if (await ProcessManager.RunProcessAsync(ffmpegexe, argument, _ => { }, token).ConfigureAwait(false) != 0
                    || (frame = tempDir.EnumerateFiles().FirstOrDefault()) == null)
                {
                    return null;
                }
                // The bitmap is read while still inside the temp-directory callback.
                return await frame.ToMemory(token).ConfigureAwait(false);

            }, Logger)
            .ConfigureAwait(false);
    }
    /// <summary>
    /// For example, a path ending in cam1.dvr with "avi" gives cam1_Processed.avi. Only the file
    /// name is kept and the directory is dropped.
    /// </summary>
    private static string GetOutFilename(string inputFile, string extension) => $"{Path.GetFileNameWithoutExtension(inputFile)}_Processed.{extension}";

}

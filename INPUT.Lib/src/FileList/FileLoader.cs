/*
 * Loads metadata for file input nodes by running each node through a chain of stages built once in
 * the constructor. The stages are, in order: a fast-index check, a PDF/spreadsheet check, an
 * ffmpeg probe, a transcoding preprocess, a probe that skips leading bytes, probes with a series
 * of forced codecs, promotion of stored metadata, and a failure report. Stages share per-node
 * state through the pipeline context: the node, the settings, and any tentative metadata or
 * detected transcoder stored by an earlier stage. Per-batch state, such as a chosen output
 * directory and whether the error dialog was shown, lives in a batch context that LoadNodeData
 * passes from one node's run to the next. LoadNodeData skips nodes whose media type is already
 * known, and lets the first node with a given extension decide how later nodes with that extension
 * are handled. A ReloadMetadataMessage reruns the whole chain for one node.
 */
using System.Collections.Concurrent;
using System.IO;
using Norderio.Ffmpeg.Sources;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.Lib.Properties;
using INPUT.Lib.Services;
using INPUT.Lib.Settings;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using Stream = INPUT.Lib.Models.Stream;

namespace INPUT.Lib.FileList;

public class FileLoader : IFileLoader
{
    /// <summary>
    /// Key under which LoadMetadataWithFFMpeg stores a detected transcoder, so
    /// PreProcessWithTranscoding can reuse it instead of calling Detect again.
    /// </summary>
    private const string IsTranscodedKey = nameof(IsTranscodedKey);
    /// <summary>
    /// Batch-context key for a flag that makes a batch with several failing files show the failure
    /// dialog once rather than once per file.
    /// </summary>
    private const string ErrorShownKey = "ErrorMessageShown";
    /// <summary>
    /// Built once in the constructor and shared by LoadNodeData and the reload handler, so both run
    /// the same stages in the same order.
    /// </summary>
    private readonly Pipeline _Pipeline;

    private readonly IIndexService _IndexService;
    private readonly IPreprocessor _Preprocessor;
    private readonly ICoreDialogService _CoreDialogService;
    private readonly ITranscoder _Transcoder;
    private readonly IServiceProvider _ServiceProvider;
    private readonly IMetadataService _MetadataService;
    private readonly IProcessManager _ProcessManager;
    private readonly ITempFileManager _TempFileManager;
    private readonly IExternalTools _Tools;
    private readonly ILocalizer _StringLocalizer;
    private readonly IMessenger _Messenger;
    private readonly ILogger<FileLoader> _Logger;

    public FileLoader(
        IServiceProvider serviceProvider,
        IMetadataService metadataService,
        IMessenger messenger,
        IProcessManager processManager,
        IExternalTools tools,
        ILocalizer stringLocalizer,
        ITempFileManager tempFileManager,
        IIndexService indexService,
        IPreprocessor preprocessDialogService,
        ICoreDialogService coreDialogService,
        ITranscoder transcoder,
        ILogger<Pipeline> pipelineLogger,
        ILogger<FileLoader> logger)
    {
        _StringLocalizer = stringLocalizer ?? throw new ArgumentNullException(nameof(stringLocalizer));
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
        // The async handler casts the recipient back to FileLoader and forwards the message to
        // Receive.
        _Messenger.Register<ReloadMetadataMessage>(this, async (recipient, message) =>
            await ((FileLoader)recipient).Receive(message).ConfigureAwait(false));
        _IndexService = indexService ?? throw new ArgumentNullException(nameof(indexService));
        _Preprocessor = preprocessDialogService ?? throw new ArgumentNullException(nameof(preprocessDialogService));
        _CoreDialogService = coreDialogService ?? throw new ArgumentNullException(nameof(coreDialogService));
        _Transcoder = transcoder ?? throw new ArgumentNullException(nameof(transcoder));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        _MetadataService = metadataService ?? throw new ArgumentNullException(nameof(metadataService));
        _ProcessManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
        _Tools = tools ?? throw new ArgumentNullException(nameof(tools));
        _TempFileManager = tempFileManager ?? throw new ArgumentNullException(nameof(tempFileManager));
        _Pipeline = new Pipeline(pipelineLogger ?? throw new ArgumentNullException(nameof(pipelineLogger)));

        // Stage order matters. The fast-index check runs first, and PDFs and spreadsheets are
        // classified before any ffmpeg probing. The H263 attempt passes preferStoredMetadata so it
        // is skipped when an earlier stage stored AAC-format metadata. The Transcoded attempt
        // routes back into PreProcessWithTranscoding. The stages capture CancellationToken.None,
        // so the token given to LoadNodeData does not reach them.
        _Pipeline.Do(LoadMetadataWithAceFormat)
            .Then(CheckContentFiles)
            .Then(LoadMetadataWithFFMpeg)
            .Then(ctx => PreProcessWithTranscoding(ctx, CancellationToken.None))
            .Then(LoadMetadataWithSkipInitialBytes)
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.H264, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.M4V, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.HEVC, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.Mjpeg, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.Mpeg2, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.H263, CancellationToken.None, preferStoredMetadata: true))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.FFMPEG, CancellationToken.None))
            .Then(ctx => LoadMetadataWithCodec(ctx, ForceInputCodec.Transcoded, CancellationToken.None))
            .Then(UseStoredMetadataIfAvailable)
            .Then(ShowFailedToLoadMetadata);
    }

    /// <summary>
    /// Marks existing PDF and spreadsheet files as MetadataOnly and calls Done on the context
    /// without probing them; a missing file or any other type is left untouched.
    /// </summary>
    private Task CheckContentFiles(IPipelineContext context)
    {
        FileInputNodeData fileNode = context.Get<FileInputNodeData>()
            ?? throw new ArgumentException("context didn't have a FileInputNodeData to load.", nameof(context));
        FileInfo fileInfo = new FileInfo(fileNode.FilePath);
        ContentType contentType = fileInfo switch
        {
            { Exists: false } => ContentType.Unknown,
            _ when fileInfo.IsPdfFile() => ContentType.Pdf,
            _ when fileInfo.IsSpreadsheet() => ContentType.Spreadsheet,
            _ => ContentType.Unknown
        };

        if (contentType is not ContentType.Unknown)
        {
            fileNode.ContentType = contentType;
            fileNode.MetadataLoadStatus = MetadataLoadStatus.MetadataOnly;
            context.Done();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Only for Auto, H264 or FFMPEG nodes. The node supplies a byte offset, and the file is probed
    /// as H264 over the range from that offset to the end; for example, an offset of 512 on a
    /// 10,000-byte file probes bytes 512 to 10,000. An offset of zero or less does nothing.
    /// </summary>
    private async Task LoadMetadataWithSkipInitialBytes(IPipelineContext context)
    {
        FileInputNodeData fileNode = context.Get<FileInputNodeData>()
            ?? throw new ArgumentException("context didn't have a FileInputNodeData to load.", nameof(context));
        if (fileNode.ForceInputCodec is not (ForceInputCodec.Auto or ForceInputCodec.H264 or ForceInputCodec.FFMPEG))
        {
            return;
        }

        long startPos = fileNode.GetH264SkipBytes(_Logger);
        if (startPos > 0)
        {
            FileInfo fileInfo = new FileInfo(fileNode.FilePath);
            SubfileInputFormat input = new SubfileInputFormat(fileNode.FilePath, ForceInputCodec.H264.GetValue())
            {
                Start = startPos,
                End = fileInfo.Length
            };
            FfmpegMetadata? metadata = await _MetadataService.GetMetadataAsync(input).ConfigureAwait(false);
            if (metadata.IsValid())
            {
                // Recording the offset on the metadata lets later readers skip the same leading
                // bytes; the detected codec is reported as FFMPEG, not H264.
                metadata.SkipInitialBytes = startPos;
                // Keeps the index of any previous FileInfo when replacing it; with no previous
                // FileInfo the index is null.
                fileNode.FileInfo = new VideoFileInfo(metadata, index: fileNode.FileInfo?.Index);
                fileNode.AutoDetectedCodec = ForceInputCodec.FFMPEG;
                context.Done();
            }
        }
    }

    /// <summary>
    /// Nodes already marked FailedToLoad are excluded. Each remaining node is flagged active while
    /// it is handled, and the finally block runs on every exit, including continue and
    /// cancellation.
    /// </summary>
    public async Task LoadNodeData(IReadOnlyList<INodeData> nodes, FileLoaderSettings? settings = null, CancellationToken token = default)
    {
        // Null settings become the defaults, so the later settings?. check never actually sees
        // null.
        settings ??= FileLoaderSettings.Default;
        // Maps a file extension to the outcome of the first node with that extension that ran the
        // pipeline. The default comparer is case-sensitive, so ".MP4" and ".mp4" get separate
        // entries.
        Dictionary<string, FileLoadResult> extensionSuccessDictionary = new();
        List<FileInputNodeData> fileInputNodes = nodes.OfType<FileInputNodeData>().Where(x => x.State != InputNodeState.FailedToLoad).ToList();
        // Passed into and returned from every Run call, so batch-level choices such as "apply to
        // all" and the error-shown flag carry across nodes.
        IBatchContext? batchContext = null;
        IPipelineSetup setup = new FileLoaderPipelineSetup(settings);

        foreach (FileInputNodeData nodeData in fileInputNodes)
        {
            try
            {
                token.ThrowIfCancellationRequested();
                nodeData.IsActive = true;
                AggregateMediaType mediaType = nodeData.AggregateInfo.MediaType;
                // A node whose aggregate media type is set and defined is deferred without
                // loading. The exception is Fl4, which only defers when no transcoder is detected:
                // an Fl4 node with a detected transcoder goes through the pipeline so it can be
                // transcoded.
                if (mediaType is not AggregateMediaType.None && Enum.IsDefined(mediaType) &&
                    (mediaType is not AggregateMediaType.Fl4 || _Transcoder.Detect(nodeData, out _) is null))
                {
                    nodeData.MetadataLoadStatus = MetadataLoadStatus.SuccessDeferredLoad;
                    continue;
                }

                string extension = GetExtension(nodeData);

                // The full pipeline runs when settings force it, when this extension has not been
                // seen yet, or when the node already carries a deferred status.
                if (settings?.ForceFileLoaderPipeline == true ||
                    !extensionSuccessDictionary.ContainsKey(extension) ||
                    nodeData.MetadataLoadStatus == MetadataLoadStatus.SuccessDeferredLoad)
                {
                    batchContext = await _Pipeline.Run(nodeData, setup, batchContext)
                        .ConfigureAwait(false);
                    bool hasError = batchContext!.HasError;
                    // Preprocessed (transcoded) nodes keep whatever status the pipeline left and
                    // are not recorded in the extension map.
                    if (nodeData.PreProcessedState != PreProcessedState.None)
                    {
                        continue;
                    }

                    // A run without a batch error that did not already set a success status is
                    // counted as Success.
                    if (nodeData.MetadataLoadStatus is not (MetadataLoadStatus.SuccessDeferredLoad or MetadataLoadStatus.Success) && !hasError)
                    {
                        nodeData.MetadataLoadStatus = MetadataLoadStatus.Success;
                    }

                    // Only the first outcome per extension is kept. It counts as a success only
                    // for exactly Success; SuccessDeferredLoad is recorded as a failure.
                    if (!extensionSuccessDictionary.ContainsKey(extension))
                    {
                        extensionSuccessDictionary.Add(extension,
                            new FileLoadResult(nodeData.MetadataLoadStatus is MetadataLoadStatus.Success, nodeData.OutputTypes));
                    }


                    continue;
                }

                // A node reusing a cached extension outcome starts with that extension's output
                // types as its fallback.
                nodeData.FallbackOutputType = extensionSuccessDictionary[extension].OutputTypes;
                // If the cached outcome failed, the pipeline runs for this node too. A non-success
                // result is then set to Success and keeps the cached fallback; a success resets
                // the fallback to SameAsSource. If the cached outcome succeeded, the node is
                // deferred without running the pipeline.
                switch (extensionSuccessDictionary[extension].Success)
                {
                    case false:
                        batchContext = await _Pipeline.Run(nodeData, setup, batchContext)
                            .ConfigureAwait(false);

                        if (nodeData.MetadataLoadStatus is not (MetadataLoadStatus.SuccessDeferredLoad or MetadataLoadStatus.Success))
                        {
                            nodeData.MetadataLoadStatus = MetadataLoadStatus.Success;
                            continue;
                        }

                        nodeData.FallbackOutputType = NodeDataTypes.SameAsSource;
                        break;
                    default:
                        nodeData.MetadataLoadStatus = MetadataLoadStatus.SuccessDeferredLoad;
                        break;
                }
            }
            finally
            {
                nodeData.IsActive = false;
                List<Stream>? streams = nodeData.FileInfo?.Metadata?.Streams;
                if (streams is not null)
                {
                    // Only the first video stream with an unsupported codec name is recorded and
                    // logged, even if several match.
                    Stream? unsupported = streams.FirstOrDefault(s =>
                        s.IsVideo && UnsupportedConversionCodecs.IsUnsupportedVideoCodecName(s.CodecName));
                    if (unsupported is not null)
                    {
                        nodeData.UnsupportedConversionCodec = unsupported.CodecName;
                        Log.RefusingUnsupportedCodec(_Logger, nodeData.FilePath, unsupported.CodecName, unsupported.Index);
                    }
                }
                // Pushes the node's output types into its value on every exit, whether loading
                // succeeded or not.
                nodeData.UpdateValue(nodeData.OutputTypes);
            }
        }
    }

    /// <summary>
    /// Nodes with no path and subclips all return an empty extension and therefore share a single
    /// map entry. Otherwise FileInfo.Extension includes the leading dot, for example ".mkv".
    /// </summary>
    private static string GetExtension(BaseFileInputNodeData node)
    {
        if (string.IsNullOrEmpty(node.FilePath) || node is SubclipInputNodeData)
        {
            return string.Empty;
        }

        FileInfo fileInfo = new FileInfo(node.FilePath);
        return fileInfo.Extension;
    }

    /// <summary>
    /// Only for Auto nodes. When the index service reports a fast index, the fallback output type
    /// is set to Video and Done is called without reading ffmpeg metadata.
    /// </summary>
    private async Task LoadMetadataWithAceFormat(IPipelineContext context)
    {
        FileInputNodeData? fileNode = context.Get<FileInputNodeData>();
        if (fileNode is null or not { ForceInputCodec: ForceInputCodec.Auto })
        {
            return;
        }

        if (await _IndexService.IsFastIndex(fileNode).ConfigureAwait(false))
        {
            fileNode.FallbackOutputType = NodeDataTypes.Video;
            context.Done();
        }
    }

    /// <summary>
    /// Probes with the Auto codec and then tries its branches in order. A detected transcoder is
    /// stored under IsTranscodedKey for the preprocessing stage. Suspect results are stored as
    /// tentative metadata without calling Done, so later codec attempts still run. Only
    /// otherwise-valid metadata is accepted directly.
    /// </summary>
    private async Task LoadMetadataWithFFMpeg(IPipelineContext context)
    {
        FileInputNodeData? fileNode = context.Get<FileInputNodeData>();
        if (fileNode is null or not { ForceInputCodec: ForceInputCodec.Auto or ForceInputCodec.FFMPEG })
        {
            return;
        }

        FfmpegMetadata? metadata = await _MetadataService.GetMetadataWithCodecAsync(fileNode.FilePath!, ForceInputCodec.Auto)
            .ConfigureAwait(false);

        if (metadata == null)
        {
            return;
        }

        // Settings come from FileLoaderPipelineSetup; defaults are used when the context holds
        // none.
        FileLoaderSettings? s = context.Get<FileLoaderSettings>() ?? FileLoaderSettings.Default;

        ITranscodeFormat? transcoder = _Transcoder.Detect(fileNode, out _);
        if (transcoder is not null)
        {
            context.Store(transcoder, IsTranscodedKey);
        }
        else if (metadata.Format?.FormatName == "aac" &&
                 string.Equals(".aac", Path.GetExtension(fileNode.FilePath), StringComparison.OrdinalIgnoreCase) == false &&
                 !s.AllowAacFalsePositives)
        {
            context.Store(metadata);
        }
        else if (metadata.Streams is not null and var streams &&
                 streams.Any(x => x.IsVideo) &&
                 streams.Where(x => x.IsVideo).All(x => string.Equals(x.CodecTagString, "SN40", StringComparison.OrdinalIgnoreCase)))
        {
            context.Store(metadata);
        }
        else if (metadata.IsValid())
        {
            fileNode.FileInfo = new VideoFileInfo(metadata, index: fileNode.FileInfo?.Index);
            fileNode.AutoDetectedCodec = ForceInputCodec.FFMPEG;
            context.Done();
        }
    }

    /// <summary>
    /// Transcoded and FileGrid codecs hand off to the preprocessing stage instead of probing. Other
    /// codecs are probed only when the node is Auto or forced to that codec. A null node fails both
    /// checks and is skipped.
    /// </summary>
    private async Task LoadMetadataWithCodec(IPipelineContext context, ForceInputCodec codec, CancellationToken cancellationToken, bool preferStoredMetadata = false)
    {
        switch (codec)
        {
            case ForceInputCodec.Transcoded or ForceInputCodec.FileGrid:
                await PreProcessWithTranscoding(context, cancellationToken).ConfigureAwait(false);
                return;
        }

        if (preferStoredMetadata)
        {
            Format? format = context.Get<FfmpegMetadata>()?.Format;
            if (string.Equals(format?.FormatName, "aac", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
        }

        FileInputNodeData? fileNode = context.Get<FileInputNodeData>();
        if (fileNode?.ForceInputCodec is ForceInputCodec.Auto || fileNode?.ForceInputCodec == codec)
        {
            FfmpegMetadata? metadata = await _MetadataService.GetMetadataWithCodecAsync(fileNode.FilePath!, codec).ConfigureAwait(false);
            if (metadata.IsValid())
            {
                // A non-audio stream with no pixel format makes the result tentative: it is stored
                // for the fallback stage rather than accepted, unless the node is forced to
                // FFMPEG.
                if (metadata.Streams is not null && metadata.Streams.Any(x => x is { IsAudio: false, PixelFormat: null })
                                                 && fileNode.ForceInputCodec is not ForceInputCodec.FFMPEG)
                {
                    context.Store(metadata);
                }
                else
                {
                    fileNode.FileInfo = new VideoFileInfo(metadata, index: fileNode.FileInfo?.Index);
                    fileNode.AutoDetectedCodec = codec;
                    context.Done();
                }
            }
        }
    }

    /// <summary>
    /// Promote ffmpeg metadata stored by an earlier pipeline stage to <see cref="FileInputNodeData.FileInfo"/>
    /// when no stage completed with metadata of its own.
    /// </summary>
    private static Task UseStoredMetadataIfAvailable(IPipelineContext context)
    {
        // Whatever FfmpegMetadata the context holds, from the ffmpeg probe or a codec attempt,
        // becomes the node's FileInfo. AutoDetectedCodec is left unchanged.
        if (context.Get<FfmpegMetadata>() is { } storedMetadata &&
            context.Get<FileInputNodeData>() is { } fileNode)
        {
            fileNode.FileInfo = new VideoFileInfo(storedMetadata, index: fileNode.FileInfo?.Index);
            context.Done();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Uses the transcoder stored by the ffmpeg stage or detects one; without a transcoder it
    /// returns without calling Done. The state is set to Transcoded before the output directory is
    /// chosen, so LoadNodeData treats the node as preprocessed even if no directory is chosen. Done
    /// is called whether or not transcoding runs.
    /// </summary>
    private async Task PreProcessWithTranscoding(IPipelineContext context, CancellationToken cancellationToken)
    {
        FileInputNodeData? fileNode = context.Get<FileInputNodeData>();
        if (fileNode?.ForceInputCodec is not (ForceInputCodec.Auto or ForceInputCodec.Transcoded or ForceInputCodec.FileGrid))
        {
            return;
        }

        if ((context.Get<ITranscodeFormat>(IsTranscodedKey) ??
             _Transcoder.Detect(fileNode, out _)) is not { } transcoder)
        {
            return;
        }

        fileNode.PreProcessedState = PreProcessedState.Transcoded;
        PreProcessResult? outputDirectory;
        // The batch context is held only while the directory is chosen. A choice marked ApplyToAll
        // is reused for later nodes. The preprocessor is asked only when no choice is stored and
        // the node has no converted file name; otherwise outputDirectory may stay null and nothing
        // is transcoded.
        using (IBatchContext batchContext = await context.UseBatchContext().ConfigureAwait(false))
        {
            outputDirectory = batchContext.Get<PreProcessResult>();
            if (outputDirectory is null && string.IsNullOrEmpty(fileNode.PreProcessConvertedFileName))
            {
                outputDirectory = await _Preprocessor.GetOutputDirectory(fileNode, transcoder)
                    .ConfigureAwait(false);

                if (outputDirectory?.ApplyToAll == true)
                {
                    batchContext.Store(outputDirectory);
                }
            }
        }

        if (outputDirectory?.OutputDirectory is not null)
        {
            fileNode.AutoDetectedCodec = ForceInputCodec.Transcoded;
            await transcoder.Process(fileNode, outputDirectory.OutputDirectory, cancellationToken).ConfigureAwait(false);
        }

        context.Done();
    }

    /// <summary>
    /// The node is always marked Fail. The error flag and dialog happen only while the batch's
    /// error-shown flag is not yet true, so only the first failing node in a batch sets HasError.
    /// </summary>
    private async Task ShowFailedToLoadMetadata(IPipelineContext context)
    {
        using IBatchContext batchContext = await context.UseBatchContext().ConfigureAwait(false);

        if (context.Get<FileInputNodeData>() is { } fileNode)
        {
            fileNode.MetadataLoadStatus = MetadataLoadStatus.Fail;
        }

        if (batchContext.Get<bool>(ErrorShownKey) == false)
        {
            context.HasError = true;
            batchContext.Store(true, ErrorShownKey);
            await _CoreDialogService.ShowErrorAsync(_StringLocalizer.GetString(LocalizationKey.InterrogateTab_Error_FailedToLoad_Text),
                _StringLocalizer.GetString(LocalizationKey.InterrogateTab_Error_NoVideoMetadata_Text),
                [_StringLocalizer.GetString(LocalizationKey.InterrogateTab_Error_NoVideoMetadata_Suggestion1_Text)]).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Reruns the full chain for the message's node with no setup and no batch context, so no
    /// settings are stored and the batch state starts fresh.
    /// </summary>
    private async Task Receive(ReloadMetadataMessage message)
    {
        await _Pipeline.Run(message.FileNodeData, null, null)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Copies the settings into each node's context, where LoadMetadataWithFFMpeg reads
    /// AllowAacFalsePositives. The per-batch hook has nothing to prepare.
    /// </summary>
    private record FileLoaderPipelineSetup(FileLoaderSettings Settings) : IPipelineSetup
    {
        void IPipelineSetup.ForAll(IBatchContext batchContext)
        {
            // Do nothing.
        }

        void IPipelineSetup.For(IPipelineContext context)
        {
            context.Store(Settings);
        }
    }
}

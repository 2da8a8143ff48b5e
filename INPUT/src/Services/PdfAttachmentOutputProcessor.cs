/*
 * Turns an input node into a file on disk and returns its path. Marker nodes render their own
 * image file if it is missing. Other base input nodes are joined to a single embed-file output
 * node that writes to a new temp path, and that two-node graph runs through the execution service.
 * ExecuteWorkflow loads index info and node data for the roots, checks that the single leaf is the
 * expected output type, and decides how many copies of the graph the item processor gets. The
 * output path is returned only when execution succeeds; otherwise the result is an empty string.
 */
using System.IO;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Logging;
using System.Collections;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Indexing;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using Exception = System.Exception;
using ExecutionResult = INPUT.Lib.Execution.ExecutionResult;

namespace INPUT.Services;

/// <summary>
/// Implementation of processor that executes transcoding workflows
/// </summary>
public class PdfAttachmentOutputProcessor : IPdfAttachmentOutputProcessor
{
    /// <summary>
    /// Injected dependencies kept for the workflow; the temp manager, service provider and logger
    /// factory are passed on to the item processor rather than used here directly.
    /// </summary>
    private readonly IFileLoader fileLoader;
    private readonly IExecutionService executionService;
    private readonly IIndexService indexService;
    private readonly ITempFileManager tempFileManager;
    private readonly IServiceProvider serviceProvider;
    private readonly ILoggerFactory loggerFactory;

    /// <summary>
    /// Constructor
    /// </summary>
    public PdfAttachmentOutputProcessor(
        IFileLoader fileLoader,
        IExecutionService executionService,
        IIndexService indexService,
        ITempFileManager tempFileManager,
        IServiceProvider serviceProvider,
        ILoggerFactory loggerFactory)
    {
        this.fileLoader = fileLoader;
        this.executionService = executionService;
        this.indexService = indexService;
        this.tempFileManager = tempFileManager;
        this.serviceProvider = serviceProvider;
        this.loggerFactory = loggerFactory;
    }

    /// <summary>
    /// Processes an input node
    /// </summary>
    public async Task<string> ProcessInputNode(IInputNode node, CancellationToken cancellationToken)
    {
        // Stays empty when the node is neither a marker nor a base input node, or when the
        // workflow fails.
        string path = string.Empty;
        if(node is MarkerInputNode marker)
        {
            // The image is generated only when the file is absent, so an existing file at that
            // path is reused as is.
            if(!File.Exists(marker.FilePath))
                await marker.GenerateImageFile(cancellationToken).ConfigureAwait(false);

            path = marker.FilePath;
        }
        else if(node is BaseInputNode baseInputNode)
        {
            // The temp path ends in .m4v; for a stream node carrying an audio stream the extension
            // is swapped, so "x.m4v" becomes "x.mp4".
            var tempPath = GetTempFilePath(this.tempFileManager);
            if(node is StreamInputNode{      Stream: not null     }inputNode)
            {
                if(inputNode.Stream.IsAudio) tempPath = Path.ChangeExtension(tempPath, ".mp4");
            }
            var outputFile = new FileInfo(tempPath);

            // The output node writes to the temp file's full path, is named by the bare file name,
            // and uses the EmbedFile codec with Rgb24 pixels.
            var leafNode = new NarrativeReportOutputNodeData(
                null,
                default(INPUT.Lib.NodeData.TranscodeVideo),
                outputFile.FullName,
                outputFile.Name,
                INPUT.Lib.NodeData.OutputCodec.EmbedFile,
                null,
                INPUT.Lib.NodeData.PixelFormat.Rgb24,
                null,
                null,
                null,
                null,
                false,
                false,
                null, 
                true,
                false,
                false,
                false,
                true
            );


            var baseInputNodeData = baseInputNode.GetData();
            var graph = new ExecutionGraph(
                [
                    baseInputNodeData,
                    leafNode
                ]
            );
            // This edge makes the input the only root and the output node the only leaf, which
            // ExecuteWorkflow requires when it calls Single on the leaves.
            graph.Connect(baseInputNodeData, leafNode);

            var result = await this.ExecuteWorkflow(graph, cancellationToken).ConfigureAwait(false);

            // On failure the path stays empty even if a partial file was written to the temp path.
            if(result.IsSuccess)
                path = leafNode.OutputPath;
        }
        return path;
    }

    /// <summary>
    /// Executes the transcoding workflow
    /// </summary>
    private async Task<ExecutionResult> ExecuteWorkflow(
        ExecutionGraph graph,
        CancellationToken token)
    {
        // The naming context is disposed when the method returns, so it covers the awaited
        // execution below.
        using var _ = FileNamingContext.Start();

        // Materialised once so the preload, the loader and FirstOrDefault all see the same roots.
        var rootNodes = graph.GetRootItems().ToList();

        // Pre-load all input files
        foreach(var x in rootNodes.OfType<IInputNodeData>())
            await this.indexService.GetFileInfo(x, null, token).ConfigureAwait(false);

        await fileLoader.LoadNodeData(rootNodes, token: token).ConfigureAwait(false);

        // Single throws when the graph has no leaf or more than one.
        var leafNode = graph.GetLeafItems().Single();
        if(leafNode is not NarrativeReportOutputNodeData narrativeReportConverter)
        {
            throw new ArgumentException($"Expected {nameof(NarrativeReportOutputNodeData)} but got {typeof(NarrativeReportOutputNodeData)}.",
                                        nameof(graph));
        }

        // Only the first root is inspected to choose the number of graphs.
        var rootNode  = rootNodes.FirstOrDefault();
        IEnumerable<ExecutionGraph>? fileInfos = null;

        // Get FileInfo for the input video file from either root node as these are all the the "same" file.
        if(rootNode is not SubclipInputNodeData)
        {
            var fileInputNodeData = rootNode as FileInputNodeData;
            FfmpegMetadata?     metadata;
            if(fileInputNodeData is not null &&
               (metadata = fileInputNodeData.Metadata) is not null)
            {
                var streams = metadata.Streams;
                if(streams is not null)
                {
                    // A file with one video stream or none keeps the single-graph default set just
                    // below.
                    var videoStreams = streams.Where(x => x.IsVideo).ToList();
                    if(videoStreams is not null && videoStreams.Count > 1)
                    {
                        // One graph for each video stream
                        fileInfos = streams.Where(x => x.IsVideo).Select(_ => graph);
                    }
                }
            }
        }
        // If not set the one fileInfo from the video file of the input graph.
        fileInfos ??= new[] { graph };

        // Existing output files are overwritten, and the token is carried into execution through
        // the settings.
        var executionSettings = new ExecutionSettings(FileConflictStrategy.Overwrite, true, token);

        var progressProcessor = new NarrativeReportItemProcessor(fileInfos, narrativeReportConverter, tempFileManager, serviceProvider,
                                                                 loggerFactory.CreateLogger<NarrativeReportItemProcessor>());
        var result = await this.executionService.Execute(
                         executionSettings,
                         progressProcessor
                     ).ConfigureAwait(false);

        return result;
    }

    /// <summary>
    /// Gets an <see cref="INPUT.Lib.NodeData.StreamInputNodeData"/> from an <see cref="INPUT.Lib.NodeData.FileInputNodeData"/> and <see cref="INPUT.Lib.Models.Stream"/>
    /// </summary>
    private static StreamInputNodeData GetStreamInputNode(FileInputNodeData fileInputNode, INPUT.Lib.Models.Stream stream)
    {
        // The name joins the file node's name with the stream's string form.
        var id = $"{fileInputNode.Name}{stream}";
        // Audio streams produce audio output types and every other stream produces video; the file
        // node is kept as the source, and its metadata is cloned.
        return new StreamInputNodeData(
            source: null,
            name: id,
            forceInputCodec: fileInputNode.ForceInputCodec,
            inputFrameRate: fileInputNode.InputFrameRate,
            outputTypes: stream.IsAudio
                      ? NodeDataTypes.Audio
                      : NodeDataTypes.Video,
            nodeMetadata: fileInputNode.NodeMetadata.Clone(),
            fileNodeData: fileInputNode,
            stream: stream,
            state: InputNodeState.None,
            previewImage: string.Empty);
    }

    /// <summary>
    /// Gets the path for the temporary file
    /// </summary>
    private static string GetTempFilePath(ITempFileManager tempFileManager)
    {
        var tempDirectory = tempFileManager.GetTempDirectory();
        // A new GUID per call gives each output a distinct file name inside the temp directory.
        var tempFileName = $"{Guid.NewGuid()}.m4v";
        var outputPath = Path.Combine(tempDirectory, tempFileName);

        return outputPath;
    }
}

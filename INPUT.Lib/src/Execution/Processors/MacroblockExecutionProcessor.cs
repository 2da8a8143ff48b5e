/*
 * Builds the execution steps that either draw macroblock information onto video or redraw frames
 * with 4x4 or 8x8 prediction blocks removed, one chain per graph returned by ProcessNode. Each
 * chain starts with a pre-index source step. Graphs with a visualize node get an argument step and
 * then an ffmpeg step, both fed by one shared visitor. Graphs with a prediction-removal node
 * instead extract frames, redraw them into a second temporary directory, re-encode that image
 * sequence through the output node, and delete both directories. Graphs with neither node keep
 * only the source step, and a file-list step may be added once after the loop.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors;

public class MacroblockExecutionProcessor : ExecutionProcessor
{
    public MacroblockExecutionProcessor(IEnumerable<ExecutionGraph> graphs, MacroblockOutputNodeData node, ITempFileManager tempFileManager, IServiceProvider serviceProvider, ILogger<MacroblockExecutionProcessor> logger)
        : base(serviceProvider, logger)
    {
        Guard.IsNotNull(node);

        // Each processed graph gets its own chain; no steps of different graphs are connected
        // here.
        foreach (ProcessedData processedData in ProcessNode(graphs))
        {
            ExecutionStep source = ExecutionProcessor
                .GetPreIndexFileIfNecessary(processedData, serviceProvider)
                .AsSingleStep();
            ExecutionSteps.Add(source);

            // This check comes first, so a graph holding both a visualize node and a
            // prediction-removal node only gets the visualize chain.
            if (processedData.Graph.GetAllItems().OfType<VisualizeMacroblockNodeData>().Any())
            {
                var visitor = new MacroblockNodeVisitor(processedData.Graph, ServiceProvider);
                // The lambda runs later, once a data provider exists, and both this step and the
                // ffmpeg step below visit through the same visitor instance.
                var drawMvArguments = DI.Create<DarArgumentExecutionStep>(ServiceProvider, (IDataProvider dataProvider) => visitor.Visit(processedData.Graph, dataProvider).WithModifiers(processedData.Modifiers), processedData);
                drawMvArguments.SetProgressListener(processedData);
                ExecutionSteps.Add(drawMvArguments);

                ExecutionSteps.Connect(source, drawMvArguments);

                var applyToVideo = DI.Create<FfmpegExecutionStep>(serviceProvider, (IDataProvider dataProvider) => visitor.Visit(processedData.Graph, dataProvider).WithModifiers(processedData.Modifiers), processedData);
                applyToVideo.ProgressWeight = 20;
                applyToVideo.SetProgressListener(processedData);
                ExecutionSteps.Add(applyToVideo);

                ExecutionSteps.Connect(drawMvArguments, applyToVideo);
            }
            else if (GetPredictionRectSize(processedData.Graph) is { } predictionRectSize)
            {
                // Two new random directories hold the extracted frames and the redrawn frames;
                // both are given to the cleanup step at the end.
                var tempDir = new DirectoryInfo(tempFileManager.GetTempDirectory());
                DirectoryInfo extractFrames = tempDir.NewRandomDirectory();
                var extractFramesStep = DI.Create<CreateImageSequenceStep>(ServiceProvider, processedData.Graph, extractFrames);
                extractFramesStep.SetProgressListener(processedData);
                ExecutionSteps.Add(extractFramesStep);

                ExecutionSteps.Connect(source, extractFramesStep);

                DirectoryInfo drawedFrames = tempDir.NewRandomDirectory();

                // predictionRectSize is 4 or 8, taken from the first prediction-removal node found
                // in the graph.
                var drawPredictionStep = DI.Create<ImageCompareStep>(ServiceProvider, predictionRectSize, extractFrames, drawedFrames);
                drawPredictionStep.ProgressWeight = 5;
                drawPredictionStep.SetProgressListener(processedData);
                ExecutionSteps.Add(drawPredictionStep);

                // The ffmpeg pattern %05d.bmp reads the redrawn frames as five-digit zero-padded
                // names such as 00001.bmp.
                InputFileArgument inputArgument = new InputFileArgument(Path.Combine(drawedFrames.FullName, "%05d.bmp"));

                var framesNodeData = processedData.Graph.GetRootItems().OfType<BaseInputNodeData>().FirstOrDefault();

                // The image-sequence frame rate comes from the input node's explicit
                // InputFrameRate, else from the first video stream in the file metadata; if
                // neither exists, no rate argument is added.
                if (framesNodeData?.InputFrameRate is not null)
                {
                    inputArgument.ModifierArguments.Add(new ImageSequenceFrameRateArgument(framesNodeData.InputFrameRate.Value));
                }
                else if (framesNodeData is FileInputNodeData { Metadata.Streams: {} streams} && streams.FirstOrDefault(x => x.Types == StreamTypes.Video)?.FramesPerSecond is { } fps)
                {
                    inputArgument.ModifierArguments.Add(new ImageSequenceFrameRateArgument(fps));
                }

                var convertStep = DI.Create<FfmpegExecutionStep>(serviceProvider, (IDataProvider dataProvider) =>
                    {
                        var visitor = new MacroblockNodeVisitor(processedData.Graph, ServiceProvider);
                        // Only the output node is visited, so output settings come from node while
                        // the single input is the image sequence added next.
                        ArgumentsContainer visited = visitor.Visit(new ExecutionGraph(new INodeData[] { node }), dataProvider);

                        visited.Add(inputArgument);

                        // The input is a BMP sequence, so the modifier drops audio output from the
                        // filter graph.
                        visited.AddModifier(new RemoveAudioOutputFromFilterGraphModifier());
                        return visited;
                    }
                );
                convertStep.SetProgressListener(processedData);
                ExecutionSteps.Add(convertStep);

                var cleanup = new CleanupStep(extractFrames, drawedFrames);
                ExecutionSteps.Add(cleanup);

                // The extract step hangs off the source step, and this chain puts cleanup after
                // the re-encode so the directories exist while ffmpeg reads them.
                ExecutionSteps.Connect(extractFramesStep, drawPredictionStep);
                ExecutionSteps.Connect(drawPredictionStep, convertStep);
                ExecutionSteps.Connect(convertStep, cleanup);
            }
        }

        AddSendOutputToFileListStepIfNeeded(node);
    }

    /// <summary>
    /// Returns 4 or 8 for the first prediction-removal node in GetAllItems order, or null when none
    /// is present; the int? cast on the first arm types the whole switch so the null arm compiles.
    /// </summary>
    [SuppressMessage("ReSharper", "EntityNameCapturedOnly.Local")]
    private static int? GetPredictionRectSize(ExecutionGraph executionGraph) => executionGraph
        .GetAllItems()
        .Select(data => data switch
        {
            Remove4X4PredictionNodeData => 4 as int?,
            Remove8x8PredictionNodeData => 8,
            _ => null
        })
        .FirstOrDefault(x => x.HasValue);
}

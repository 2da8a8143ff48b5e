/*
 * Builds the steps that render a one-frame preview image of an execution graph. Graphs with a
 * canvas editor or lensfun node get the full chain in AddStepsForProcessedData. Other graphs get
 * one CreatePreviewImageStep per non-audio root input, all feeding a single ffmpeg step. That step
 * writes one BMP frame into the temp directory. Intermediate preview images go to a PreviewImages
 * folder under the temp file manager's directory, created when the processor is built.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Runtime.Versioning;

namespace INPUT.Lib.Execution.Processors;

[SupportedOSPlatform("Windows")]
[SupportedOSPlatform("Linux")]
public class PreviewImageExecutionProcessor : ExecutionProcessor
{
    private const string PreviewImageDir = "PreviewImages";
    private IServiceProvider Provider { get; }
    private DirectoryInfo PreviewDir { get; }

    private DirectoryInfo TempDirectory { get; }

    private PreviewImageExecutionProcessor(IServiceProvider provider, DirectoryInfo tempDirectory, DirectoryInfo previewDir, ILogger<PreviewImageExecutionProcessor> logger) : base(provider, logger)
    {
        Guard.IsNotNull(provider);
        Guard.IsNotNull(tempDirectory);
        Guard.IsNotNull(previewDir);

        Provider = provider;
        TempDirectory = tempDirectory;
        PreviewDir = previewDir;
    }

    public PreviewImageExecutionProcessor(ExecutionGraph executionGraph, DirectoryInfo tempDirectory, ITempFileManager tempFileManager, IServiceProvider provider, ILogger<PreviewImageExecutionProcessor> logger) : this(provider, tempDirectory, GetPreviewImagePath(tempFileManager), logger)
    {
        Guard.IsNotNull(executionGraph);

        // The early return means canvas and lensfun graphs never reach the plain input-to-ffmpeg
        // chain below.
        if (executionGraph.GetAllItems().Any(n => n is CanvasEditorNodeData or LensfunNodeData))
        {
            IList<IArgumentsModifier> modifiers = [];
            var processedData = new ProcessedData(executionGraph, modifiers);
            AddStepsForProcessedData(processedData);
            return;
        }

        // Inputs whose output type is exactly Audio are skipped because they have no frame to
        // preview.
        var inputNodes = executionGraph.GetRootItems()
            .OfType<IInputNodeData>()
            .ToList()
            .Where(x => x.OutputTypes != NodeDataTypes.Audio);

        foreach (IInputNodeData inputNode in inputNodes)
        {
            var inputStep = DI.Create<CreatePreviewImageStep>(Provider, inputNode, PreviewDir);
            ExecutionSteps.Add(inputStep);
        }

        FfmpegExecutionStep currentStep = BuildImageFfmpeg(executionGraph);
        ExecutionSteps.Add(currentStep);

        // Every preview step already in the collection must finish before the ffmpeg step runs.
        foreach (CreatePreviewImageStep executionStep in ExecutionSteps.GetAllItems().OfType<CreatePreviewImageStep>())
        {
            ExecutionSteps.Connect(executionStep, currentStep);
        }
    }

    private void AddStepsForProcessedData(ProcessedData processedData)
    {
        // Same input steps as the plain path, but each reports progress to the processed data.
        foreach (var createPreviewImageStep in processedData.Graph.GetRootItems().OfType<IInputNodeData>().ToList()
             .Where(x => x.OutputTypes != NodeDataTypes.Audio)
             .Select(inputNode => DI.Create<CreatePreviewImageStep>(Provider, inputNode, PreviewDir)))
        {
            ExecutionSteps.Add(createPreviewImageStep);
            createPreviewImageStep.SetProgressListener(processedData);
        }

        FfmpegExecutionStep lastStep = BuildImageFfmpeg(processedData.Graph);
        ExecutionSteps.Add(lastStep);
        lastStep.SetProgressListener(processedData);

        foreach (CreatePreviewImageStep executionStep in ExecutionSteps.GetAllItems().OfType<CreatePreviewImageStep>())
        {
            ExecutionSteps.Connect(executionStep, lastStep);
        }

        // The chain's first step depends on the earlier render step, so it runs only after that
        // render step.
        ExecutionStep? previousStep = lastStep;

        // Each step from the builder is chained after the previous one, starting from lastStep,
        // giving one linear sequence: lensfun, gap, scaling, second image render, cleanup.
        foreach (ExecutionStep executionStep in BuildStepsForProcessedData(processedData))
        {
            ExecutionSteps.Add(executionStep);
            executionStep.SetProgressListener(processedData);

            if (previousStep is not null)
            {
                ExecutionSteps.Connect(previousStep, executionStep);
            }

            previousStep = executionStep;
        }
    }

    /// <summary>
    /// As an iterator, the steps are only created while the caller enumerates them; Create passes
    /// its arguments to ActivatorUtilities, which matches them to a constructor and fills the rest
    /// from the service provider.
    /// </summary>
    private IEnumerable<ExecutionStep> BuildStepsForProcessedData(ProcessedData processedData)
    {
        var graph = processedData.Graph;

        var visitor = new FfmpegNodeVisitor(Provider);
        yield return Create<LensfunStep>(graph, new Func<IDataProvider, ArgumentsContainer>(provider =>
            visitor.Visit(processedData.Graph, provider).WithModifiers(processedData.Modifiers)), processedData);

        yield return Create<CanvasEditorGapStep>(graph);
        yield return Create<CanvasScalingStep>(graph);

        FfmpegExecutionStep imageStep = BuildImageFfmpeg(graph);
        // The second render carries a progress weight of 19.
        imageStep.ProgressWeight = 19;
        yield return imageStep;

        yield return Create<CleanupStep>();

        TStep Create<TStep>(params object[] parameters) where TStep : ExecutionStep
            => ActivatorUtilities.CreateInstance<TStep>(Provider, parameters);
    }

    /// <summary>
    /// The argument container is built lazily when the step runs, from a PreviewImageNodeVisitor
    /// over graph.
    /// </summary>
    private FfmpegExecutionStep BuildImageFfmpeg(ExecutionGraph graph)
        => DI.Create<FfmpegExecutionStep>(
            Provider,
            new Func<IDataProvider, ArgumentsContainer>(provider =>
            {
                ArgumentsContainer container = new PreviewImageNodeVisitor(PreviewDir, Provider)
                    .Visit(graph, provider);

                // Existing video-sync and overwrite arguments are kept; the defaults are added
                // only when absent, which avoids duplicates.
                container.AddModifier(new GenericArgumentsModifier(options =>
                {
                    if (!options.OfType<VideoSyncArgument>().Any())
                    {
                        options.Add(new VideoSyncArgument(VideoSyncOption.Drop));
                    }

                    options.Add(new ForceInputCodecArgument("image2"));


                    // Existing outputs and maps of the stream input link label are removed first,
                    // so the output added below is the only one.
                    options.RemoveWhere(x => x is MapLabelArgument { Label: StreamInputLinkLabel } or OutputArgument);

                    if (!options.OfType<OverwriteOutputArgument>().Any())
                    {
                        options.Add(new OverwriteOutputArgument());
                    }

                    var outputArgument = new OutputArgument(Path.Combine(TempDirectory.FullName, "%05d.bmp"));
                    outputArgument.ModifierArguments.Add(new ForceOutputCodecArgument("image2"));
                    // Limiting output to one frame makes ffmpeg write just the first numbered BMP
                    // in TempDirectory.
                    outputArgument.ModifierArguments.Add(new LimitVideoFramesArgument(1));

                    options.Add(outputArgument);
                }));

                container.AddModifier(new RemoveAudioOutputFromFilterGraphModifier());

                return container;
            })
        );

    /// <summary>
    /// Directory.CreateDirectory does nothing when the folder already exists, so repeated
    /// construction reuses the same PreviewImages directory.
    /// </summary>
    private static DirectoryInfo GetPreviewImagePath(ITempFileManager tempFileManager)
    {
        var path = Path.Combine(tempFileManager.GetTempDirectory(), PreviewImageDir);
        Directory.CreateDirectory(path);
        return new DirectoryInfo(path);
    }
}

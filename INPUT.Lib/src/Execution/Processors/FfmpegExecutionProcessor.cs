/*
 * Turns execution graphs into chains of steps that end in an ffmpeg run. Each processed graph gets
 * its own linear chain, built lazily by an iterator and linked step by step as it is enumerated.
 * The argument container is built through a shared factory delegate that the steps call later with
 * their own data provider. The multi-graph constructor adds one send-to-file-list step after every
 * chain, when the output node needs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Arguments;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors;

public class FfmpegExecutionProcessor : ExecutionProcessor
{
    private IServiceProvider Provider { get; }

    /// <summary>
    /// Shared by both public constructors, so the provider is checked and stored before any steps
    /// are built.
    /// </summary>
    private FfmpegExecutionProcessor(IServiceProvider provider, ILogger<FfmpegExecutionProcessor> logger) : base(provider, logger)
    {
        Provider = provider ?? throw new ArgumentNullException(nameof(provider));
    }

    public FfmpegExecutionProcessor(IEnumerable<ExecutionGraph> graphs, IOutputNodeData outputNode, IServiceProvider provider, ILogger<FfmpegExecutionProcessor> logger) : this(provider, logger)
    {
        foreach (var processedData in ProcessNode(graphs))
        {
            AddStepsForProcessedData(processedData);
        }

        AddSendOutputToFileListStepIfNeeded(outputNode);
    }

    public FfmpegExecutionProcessor(ExecutionGraph executionGraph, IList<IArgumentsModifier> modifiers, IServiceProvider provider, ILogger<FfmpegExecutionProcessor> logger) : this(provider, logger)
    {
        AddStepsForProcessedData(new ProcessedData(executionGraph, modifiers));
    }

    /// <summary>
    /// Links the steps in the order yielded, so each step is connected only to the one before it.
    /// The first step has no predecessor, which is why previousStep starts as null.
    /// </summary>
    private void AddStepsForProcessedData(ProcessedData processedData)
    {
        ExecutionStep? previousStep = null;

        foreach (var step in BuildStepsForProcessedData(processedData))
        {
            ExecutionSteps.Add(step);
            step.SetProgressListener(processedData);

            if (previousStep is not null)
            {
                ExecutionSteps.Connect(previousStep, step);
            }

            previousStep = step;
        }
    }

    /// <summary>
    /// Steps are created through DI only when the caller enumerates this sequence. Steps added to
    /// the list earlier can still change the graph before later steps read it through the delegate.
    /// </summary>
    private IEnumerable<ExecutionStep> BuildStepsForProcessedData(ProcessedData processedData)
    {
        var visitor = new FfmpegNodeVisitor(Provider);
        var executionGraph = processedData.Graph;

        // The graph is not visited here. Each call visits the graph and applies the modifiers with
        // whatever data provider the step passes in, and all calls reuse the same visitor.
        Func<IDataProvider, ArgumentsContainer> createArgumentsContainer = provider =>
        {
            var visitArgsContainer = visitor.Visit(processedData.Graph, provider);
            return visitArgsContainer.WithModifiers(processedData.Modifiers);
        };

        TStep CreateStep<TStep>(params object[] parameters) where TStep : ExecutionStep
        {
            var step = ActivatorUtilities.CreateInstance<TStep>(Provider, parameters);
            step.SetProgressListener(processedData);
            return step;
        }

        yield return CreateStep<BinaryStitchGraphStep>(executionGraph);
        yield return GetPreIndexFileIfNecessary(processedData, Provider).AsSingleStep();
        yield return CreateStep<SetOutputPropertiesStep>(executionGraph);
        yield return CreateStep<InsertTitlesInputsStep>(executionGraph);
        yield return CreateStep<StitchBlackGapStep>(executionGraph);
        yield return CreateStep<CanvasEditorGapStep>(executionGraph);
        yield return CreateStep<CanvasScalingStep>(executionGraph);
        yield return CreateStep<RewriteStitchGraphStep>(executionGraph);

        yield return CreateStep<BalanceStitchInputsStep>(executionGraph);

        // Only added when some node both implements INeedProcessedInputs and has ProcessInputs set
        // to true. A node that implements it with false does not trigger the step.
        if (processedData.Graph.Any(x => x is INeedProcessedInputs { ProcessInputs: true }))
            yield return CreateStep<CollectInputsStep>(executionGraph);

        yield return CreateStep<DarArgumentExecutionStep>(createArgumentsContainer, processedData);

        // Lensfun processing is added only when the graph contains at least one LensfunNodeData.
        if (processedData.Graph.GetAllItems().OfType<LensfunNodeData>().Any())
        {
            yield return CreateStep<LensfunStep>(executionGraph, createArgumentsContainer, processedData);
        }

        // A stabilize node replaces the single ffmpeg run with a detect pass followed by a
        // transform pass, both built from the same delegate.
        if (processedData.Graph.GetAllItems().OfType<StabilizeNodeData>().Any())
        {
            yield return CreateStep<StabilizeDetectStep>(createArgumentsContainer);
            yield return CreateStep<StabilizeTransformStep>(createArgumentsContainer);
        }
        else
        {
            var ffmpegStep = CreateStep<FfmpegExecutionStep>(createArgumentsContainer, processedData);
            // Only this step gets a non-default progress weight. The stabilize steps keep whatever
            // weight they have by default.
            ffmpegStep.ProgressWeight = 19;
            yield return ffmpegStep;
        }

        // Runs last in every chain, after whichever encoding branch was taken.
        yield return CreateStep<CleanupStep>();
    }
}

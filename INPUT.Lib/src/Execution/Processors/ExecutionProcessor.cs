/*
 * Runs a graph of execution steps wave by wave, and gives subclasses helpers to build that graph.
 * Steps are added by appending them after every current leaf. Execute starts from the root items,
 * runs each wave concurrently, and then moves on to the distinct next items of that wave. It stops
 * when no items remain or cancellation is requested. Registered listeners, such as the
 * ProcessedData built for each execution graph, are told when execution starts and stops. When a
 * run fails, files named by steps that expose an output path are deleted.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Arguments.Modifiers;
using INPUT.Lib.Arguments.NodeVisitors;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution.Processors
{
    public abstract class ExecutionProcessor
    {
        private readonly ILogger<ExecutionProcessor> _Logger;
        private readonly List<IListenExecutionStateChange> _Listeners;

        protected ExecutionProcessor(IServiceProvider serviceProvider, ILogger<ExecutionProcessor> logger)
        {
            _Logger = logger;
            ExecutionSteps = new Graph<ExecutionStep>();
            _Listeners = new List<IListenExecutionStateChange>();
            ServiceProvider = serviceProvider;
        }

        public Graph<ExecutionStep> ExecutionSteps { get; }

        protected IServiceProvider ServiceProvider { get; }

        public virtual async Task<ExecutionResult> Execute(ExecutionSettings settings, IProgress<int>? progress = null)
        {
            var context = new ExecutionContext(settings, ExecutionSteps);

            _Listeners.ForEach(x => x.StartExecuting(context));

            try
            {
                IList<ExecutionStep> items = new List<ExecutionStep>(ExecutionSteps.GetRootItems());

                while (items.Any() && settings.Token.IsCancellationRequested is false)
                {
                    // A step in the wave runs only if its mode is Always or every previous step
                    // has state Success; its next items are still gathered either way. For
                    // example, if root A fails, follower B is skipped, and C after B is skipped
                    // too because B never reached Success, while an Always step after B would
                    // still run.
                    await Task.WhenAll(
                        items.Where(step => step.Mode == ExecutionMode.Always || ExecutionSteps.GetPreviousItems(step, false).All(x => x.State == ExecutionState.Success))
                            .Select(x => x.Execute(context, progress))
                    ).ConfigureAwait(false);

                    // The next wave is the union of the next items of every step in this wave.
                    // Distinct makes a step reached from two parents in the same wave run once.
                    items = new List<ExecutionStep>(items.SelectMany(item => ExecutionSteps.GetNextItems(item, false), (item, nextItem) => nextItem).Distinct());
                }
            }
            finally
            {
                // The finally block stops the listeners even when a step throws, so input nodes
                // are not left marked active.
                _Listeners.ForEach(x => x.StopExecuting(context));
            }

            var result = context.GetResult();

            // Cleanup happens only when the result is unsuccessful and at least one step is in
            // state Failed; an unsuccessful result with no Failed step leaves output files in
            // place.
            if (result.IsSuccess is false)
            {
                var anyFailures = ExecutionSteps.Any(x => x.State == ExecutionState.Failed);

                if (anyFailures)
                {
                    Cleanup();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the node implements ICanRedirectOutput and RedirectOutput() is
        /// true, in which case a SendOutputToFileListStep follows each CollectOutputsStep.
        /// </summary>
        public bool AddSendOutputToFileListStepIfNeeded(IOutputNodeData node)
        {
            // Always insert this step.
            AppendStep<CollectOutputsStep>();
            if ((node as ICanRedirectOutput)?.RedirectOutput() ?? false)
            {
                AppendStep<SendOutputToFileListStep>();
                return true;
            }
            return false;
        }

        public void AppendStep<TStep>() where TStep : ExecutionStep
        {
            // A new step is resolved through DI.Create with this processor's service provider for
            // each leaf.
            AppendStep(() => DI.Create<TStep>(ServiceProvider));
        }

        public void AppendStep<TStep>(Func<TStep> createStep) where TStep : ExecutionStep
        {
            ArgumentNullException.ThrowIfNull(createStep);
            // Leaves are copied to a list first because adding and connecting steps changes which
            // items are leaves. Each leaf gets its own instance from createStep, so two leaves
            // mean two calls and two new steps. A null from the factory is skipped for that leaf.
            foreach (ExecutionStep step in ExecutionSteps.GetLeafItems().ToList())
            {
                var executionStep = createStep();
                if (executionStep is not null)
                {
                    ExecutionSteps.Add(executionStep);
                    ExecutionSteps.Connect(step, executionStep);
                }
            }
        }
        /// <summary>
        /// Lazily yields one IndexFileStep per input node at the graph's roots. ActivatorUtilities
        /// receives the node as an extra constructor argument, and the step's progress goes to
        /// processedData, which forwards it to those input nodes.
        /// </summary>
        protected static IEnumerable<ExecutionStep> GetPreIndexFileIfNecessary(ProcessedData processedData, IServiceProvider serviceProvider)
        {
            foreach (var node in processedData.Graph.GetRootItems().OfType<IInputNodeData>())
            {
                var step = ActivatorUtilities.CreateInstance<IndexFileStep>(serviceProvider, node);
                step.SetProgressListener(processedData);
                yield return step;
            }
        }

        /// <summary>
        /// Wraps each graph in a ProcessedData whose only modifier appends an output file name. All
        /// graphs share one naming context. Each ProcessedData is registered as a listener, and the
        /// items added inside the callback are returned.
        /// </summary>
        protected IEnumerable<ProcessedData> ProcessNode(IEnumerable<ExecutionGraph> graphs)
        {
            var executionGraphs = graphs.ToList();
            var list = new List<ProcessedData>();
            FileNamingContext.Execute(namingContext =>
            {
                foreach (var executionGraph in executionGraphs)
                {
                    var data = new ProcessedData(executionGraph, new List<IArgumentsModifier>(1) { new AppendOutputFileName(namingContext) });
                    RegisterListener(data);
                    list.Add(data);
                }
            });
            return list;
        }

        internal void RegisterListener(IListenExecutionStateChange listener)
        {
            _Listeners.Add(listener);
        }

        public virtual bool WouldOverwriteExistingFile()
        {
            // True if any step in the graph reports that it would overwrite an existing file.
            return ExecutionSteps.GetAllItems().Any(x => x.WouldOverwriteExistingFile());
        }

        protected virtual void Cleanup()
        {
            // Deletes each existing output file of the steps that expose an output path. An error
            // on one path is logged as a warning, and the loop continues with the rest.
            foreach (var writeStep in ExecutionSteps.OfType<IHaveOutputPath>())
            {
                try
                {
                    var path = writeStep.OutputPath;
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception ex)
                {
                    _Logger.LogWarning(ex, "Exception cleaning up output path {outputPath} from step {step}", writeStep.OutputPath, writeStep.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Per-graph state. On start and stop it sets IsActive on the graph's root input nodes, and
        /// as an IProgress&lt;int&gt; it copies each reported value to their Progress.
        /// </summary>
        protected class ProcessedData : IProgress<int>, IListenExecutionStateChange
        {
            public ProcessedData(ExecutionGraph graph, IList<IArgumentsModifier> modifiers)
            {
                Graph = graph ?? throw new ArgumentNullException(nameof(graph));
                Modifiers = modifiers ?? throw new ArgumentNullException(nameof(modifiers));
            }

            public ExecutionGraph Graph { get; }

            public IList<IArgumentsModifier> Modifiers { get; }

            void IListenExecutionStateChange.StartExecuting(ExecutionContext context)
            {
                OnAllInputNodes(x => x.IsActive = true);
            }

            void IListenExecutionStateChange.StopExecuting(ExecutionContext context)
            {
                OnAllInputNodes(x => x.IsActive = false);
            }

            void IProgress<int>.Report(int value)
            {
                OnAllInputNodes(x => x.Progress = value);
            }

            private void OnAllInputNodes(Action<IInputNodeData> nodeAction)
            {
                foreach (var node in Graph.GetRootItems().OfType<IInputNodeData>())
                {
                    nodeAction(node);
                }
            }
        }
    }
}

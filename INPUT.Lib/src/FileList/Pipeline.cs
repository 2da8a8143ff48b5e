/*
 * Runs items through a graph of async steps. Do attaches a step to a no-op start step, and Then
 * chains further steps, all in one shared graph. Each run stores its item in a per-item Context
 * that is linked to a batch context. It then awaits steps in the order the graph yields them from
 * the start, and stops once Done is called on the run or on the batch. UseBatchContext takes a
 * one-slot lock that is released only when the returned batch context is disposed. Items whose run
 * reports an error are marked FailedToLoad.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.FileList;

public class Pipeline {
    private readonly Step _Start;
    private readonly Graph<Step> _PipelineGraph = new();
    private readonly ILogger<Pipeline> _Logger;

    public Pipeline(ILogger<Pipeline> logger) {
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // Root of the graph. It does no work, and every Do step is connected from it.
        _Start = new Step(_ => Task.CompletedTask, _PipelineGraph);
    }

    public IPipelineStep Do(Func<IPipelineContext, Task> pipelineStep) {
        ArgumentNullException.ThrowIfNull(pipelineStep);
        var step = new Step(pipelineStep, _PipelineGraph);
        // Every Do call adds another branch from the start step. Their relative run order comes
        // from GetAllNextItems.
        _PipelineGraph.Connect(_Start, step);
        return step;
    }

    /// <summary>
    /// The existing context's data is copied before setup.ForAll runs, so ForAll can overwrite
    /// copied entries. The returned batch context carries HasError when this run reported an error.
    /// </summary>
    public async Task<IBatchContext> Run<T>(T item, IPipelineSetup? setup = default, IBatchContext? existingContext = default) {
        var batchContext = Context.CreateBatchContext();
        if (existingContext is not null) {
            batchContext.CopyFromContext(existingContext);
        }
        setup?.ForAll(batchContext);
        var runContext = new Context(batchContext);
        setup?.For(runContext);
        // Stored under typeof(T), the static type. For example, Run<FileInputNodeData> can be read
        // back with Get<FileInputNodeData>() but not with Get<BaseInputNodeData>().
        runContext.Store(item);

        await RunInternal(runContext)
            .ConfigureAwait(false);

        if (runContext.HasError) {
            // A runtime type check, so any item deriving from BaseInputNodeData is marked,
            // whatever T is.
            if (item as BaseInputNodeData is { } node) {
                node.State = InputNodeState.FailedToLoad;
            }
            batchContext.HasError = true;
        }

        return batchContext;
    }

    public async Task RunEach<T>(IEnumerable<T> items, Action<T> done, IPipelineSetup? setup = null) {
        ArgumentNullException.ThrowIfNull(items);
        ArgumentNullException.ThrowIfNull(done);

        var batchContext = Context.CreateBatchContext();

        setup?.ForAll(batchContext);

        // All items start at once and share one batch context. A Done on the batch stops each
        // item's run at its next step check.
        await Task.WhenAll(items.Select(item => RunInternal(batchContext, item, done, setup)))
            .ConfigureAwait(false);
    }

    private async Task RunInternal<T>(IBatchContext batchContext, T item, Action<T> done, IPipelineSetup? setup) {
        try {
            var runContext = new Context(batchContext);
            setup?.For(runContext);
            runContext.Store(item);
            await RunInternal(runContext)
                .ConfigureAwait(false);

            if (runContext.HasError) {
                if (item as BaseInputNodeData is { } node) {
                    node.State = InputNodeState.FailedToLoad;
                }
            }
        } catch (Exception ex) {
            // Exceptions from setup or steps are logged and not rethrown. The finally block still
            // calls done for the item.
            _Logger.ErrorProcessingItem(ex, item!);
        } finally {
            done(item);
        }
    }

    private async Task RunInternal(Context context) {
        // The DoneProcessing check comes after each step, so the step that calls Done still
        // completes and only later steps are skipped.
        foreach (var item in _PipelineGraph.GetAllNextItems(_Start, false)) {
            await item.Run(context)
                .ConfigureAwait(false);

            if (context.DoneProcessing) {
                return;
            }
        }
    }

    private class Step : IPipelineStep {
        private readonly Func<IPipelineContext, Task> _Action;
        private readonly Graph<Step> _Graph;

        public Step(Func<IPipelineContext, Task> action, Graph<Step> graph) {
            _Action = action ?? throw new ArgumentNullException(nameof(action));
            _Graph = graph;
            // Each step registers itself in the graph on construction. Then only has to connect
            // it.
            graph.Add(this);
        }

        public Task Run(Pipeline.Context context) {
            return _Action(context);
        }

        public IPipelineStep Then(Func<IPipelineContext, Task> pipelineStep) {
            var step = new Step(pipelineStep, _Graph);
            _Graph.Connect(this, step);
            return step;
        }
    }

    private class Context : IPipelineContext {
        private readonly BatchContext? _BatchContext;

        public bool HasError { get; set; }

        /// <summary>
        /// Waits for the batch lock. The caller must dispose the returned context to release the
        /// lock, or every other run waiting on it blocks.
        /// </summary>
        async Task<IBatchContext> IPipelineContext.UseBatchContext() {
            if (_BatchContext is null) {
                throw new InvalidOperationException($"{nameof(_BatchContext)} is null.");
            }

            await _BatchContext.Acquire()
                .ConfigureAwait(false);

            return _BatchContext;
        }

        public bool DoneProcessing {
            // True if this run, or any run sharing the batch, has called Done.
            get => (_BatchContext?.DoneProcessing ?? false) || _DoneProcessing;
            private set => _DoneProcessing = value;
        }

        public Dictionary<object, object> Data { get; } = [];

        private bool _DoneProcessing;

        public Context(IBatchContext? batchContext = null) {
            if (batchContext is not null) {
                // The cast requires a batch context made by CreateBatchContext. Any other
                // IBatchContext implementation throws InvalidCastException.
                _BatchContext = (BatchContext)batchContext;
            }
        }

        public void CopyFromContext(IContext context) {
            foreach (var item in context.Data) {
                // Uses Add, so a key already in Data throws ArgumentException.
                Data.Add(item.Key, item.Value);
            }
        }

        [return: MaybeNull]
        public T Get<T>(object? key = default) {
            // With no key, the type itself is the key. A missing entry, or one of a different
            // type, returns default.
            key ??= typeof(T);
            if (Data.TryGetValue(key, out var item) && item is T t) {
                return t;
            }
            return default;
        }

        public void Store<T>(T item, object? key = default) {
            // Overwrites any existing entry with the same key.
            Data[key ?? typeof(T)] = item!;
        }

        public void Done() {
            DoneProcessing = true;
        }

        /// <summary>
        /// The batch wraps its own parentless Context, and that Context holds the shared Data.
        /// </summary>
        public static IBatchContext CreateBatchContext() {
            var context = new Context();
            return new BatchContext(context);
        }

        private class BatchContext : IBatchContext {
            private readonly Context _Context;
            private readonly SemaphoreSlim _Lock;

            public BatchContext(Context context) {
                _Context = context ?? throw new ArgumentNullException(nameof(context));
                // Initial and maximum count 1, so only one holder at a time.
                _Lock = new SemaphoreSlim(1, 1);
            }

            /// <summary>
            /// Releases the held lock, so it assumes the lock is currently taken.
            /// </summary>
            public void Dispose() {
                // With a maximum count of 1, releasing without a matching Acquire makes
                // SemaphoreSlim throw SemaphoreFullException.
                _Lock.Release();
            }

            public Task Acquire() {
                return _Lock.WaitAsync();
            }

            public bool DoneProcessing => _Context.DoneProcessing;

            T? IContext.Get<T>(object? key) where T : default {
                return _Context.Get<T>(key);
            }

            void IContext.Store<T>(T item, object? key) {
                _Context.Store(item, key);
            }

            void IContext.Done() {
                _Context.Done();
            }

            public Dictionary<object, object> Data => _Context.Data;

            public void CopyFromContext(IContext context) {
                _Context.CopyFromContext(context);
            }

            /// <summary>
            /// Kept separately from the wrapped Context's HasError. Run sets it.
            /// </summary>
            public bool HasError { get; set; }
        }
    }
}

/*
 * Defines the base for pipeline steps and helpers that merge several steps into one. Execute wraps
 * each subclass's ExecuteImpl, tracking State and reporting progress to a weakly held listener.
 * AsSingleStep returns an empty step, the lone step, or a WrapperStep that runs all steps at once
 * and averages their progress.
 */
namespace INPUT.Lib.Execution.Steps
{
    public abstract class ExecutionStep
    {
        public ExecutionMode Mode { get; protected set; }

        private WeakReference<IProgress<int>>? _ProgressListener;
        protected void ReportProgress(int progress, ExecutionContext context)
        {
            // Reports are dropped when no listener is set or it has been collected.
            if(_ProgressListener?.TryGetTarget(out var listener) is true)
            {
                listener.Report(context.GetTotalProgress(this, progress));
            }
        }
        public void SetProgressListener(IProgress<int> progressListener) => _ProgressListener = new(progressListener);

        public async Task Execute(ExecutionContext context, IProgress<int>? progress = null)
        {
            // With no listener given, any listener set earlier stays, which lets WrapperStep
            // install its own before calling Execute.
            if (progress != null)
            {
                SetProgressListener(progress);
            }
            try
            {
                this.State = ExecutionState.Executing;
                ReportProgress(0, context);
                await ExecuteImpl(context).ConfigureAwait(false);
                ReportProgress(100, context);
            }
            catch(Exception)
            {
                // The state becomes Failed and the exception still propagates to the caller.
                this.State = ExecutionState.Failed;
                throw;
            }
            finally
            {
                // Only an unchanged Executing state is turned into Success; a state set by
                // ExecuteImpl is kept.
                if(this.State == ExecutionState.Executing)
                {
                    this.State = ExecutionState.Success;
                }
            }
        }

        protected abstract Task ExecuteImpl(ExecutionContext context);

        public ExecutionState State { get; protected set; } = ExecutionState.NotRun;

        public int ProgressWeight { get; set; } = 1;
    }

    internal static class ExecutionStepMixins
    {
        public static ExecutionStep AsSingleStep(this IEnumerable<ExecutionStep> steps)
        {
            var items = steps.ToList();
            // The list is materialized once; zero steps give a new EmptyStep, one step is returned
            // unwrapped.
            return items.Count switch
            {
                0 => EmptyStep.Instance,
                1 => items[0],
                _ => new WrapperStep(items)
            };
        }

        public static bool WouldOverwriteExistingFile(this ExecutionStep step)
        {
            if (step is not IHaveOutputPath haveOutputPath)
            {
                return false;
            }

            string output = haveOutputPath.OutputPath;
            // Steps without an output path, or with a blank one, never count as overwriting.
            return !string.IsNullOrWhiteSpace(output) && System.IO.File.Exists(output);
        }

        #region SingleStep
        private class WrapperStep : ExecutionStep
        {
            public WrapperStep(IEnumerable<ExecutionStep> steps)
            {
                if (steps is null)
                {
                    throw new ArgumentNullException(nameof(steps));
                }
                this.Steps = steps.ToList();
            }

            private List<ExecutionStep> Steps { get; }

            protected override async Task ExecuteImpl(ExecutionContext context)
            {
                Dictionary<ExecutionStep, int> progressByStep = new();
                foreach(var step in Steps)
                {
                    progressByStep[step] = 0;
                    step.SetProgressListener(new WrapperProgress(x =>
                    {
                        int totalProgress;
                        // Steps run concurrently and may report from different threads, so the
                        // dictionary is locked while updating and averaging.
                        lock(progressByStep)
                        {
                            progressByStep[step] = x;
                            // Integer average of all steps, e.g. 100, 50 and 0 give 150 / 3 = 50.
                            totalProgress = progressByStep.Values.Sum() / progressByStep.Count;
                        }
                        ReportProgress(totalProgress, context);
                    }));
                }
                // If any step throws, WhenAll rethrows and the state line below is not reached;
                // the base Execute then marks this wrapper Failed.
                await Task.WhenAll(Steps.Select(x => x.Execute(context))).ConfigureAwait(false);
                // Takes the highest ExecutionState by enum order among the steps, or Success when
                // there are none.
                State = Steps.Any()
                    ? Steps.Max(x => x.State)
                    : ExecutionState.Success;
            }

            private class WrapperProgress(Action<int> reportAction) : IProgress<int>
            {
                private readonly Action<int> _ReportAction = reportAction;

                public void Report(int value) => this._ReportAction.Invoke(value);
            }
        }

        private class EmptyStep : ExecutionStep
        {
            private EmptyStep() { }

            /// <summary>
            /// Each access creates a new instance rather than sharing one.
            /// </summary>
            public static ExecutionStep Instance { get { return new EmptyStep(); } }

            protected override Task ExecuteImpl(ExecutionContext context)
            {
                return Task.CompletedTask;
            }
        }
        #endregion
    }
}

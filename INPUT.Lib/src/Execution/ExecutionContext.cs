/*
 * Holds the shared state of one run over a graph of execution steps. It keeps a lock-guarded store
 * of values addressed by key and type, a list of logged errors, and the settings that supply
 * cancellation, the conflict strategy and per-executable handles. Steps share data through the
 * IDataProvider methods. They report progress that is scaled against the summed weights of all
 * steps. The final result fails if any error was logged or any step ended in the Failed state.
 */
using Norderio.Ffmpeg.Filters;
using INPUT.Lib.Execution.Steps;
using INPUT.Lib.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.Execution;

public class ExecutionContext : IDataProvider
{
    private readonly Dictionary<DataKey, object> _ExecutionData;
    private readonly Graph<ExecutionStep> _ExecutionSteps;
    private readonly ExecutionSettings _Settings;
    private readonly int _TotalProgressWeight;

    public ExecutionContext([NotNull]ExecutionSettings settings, [NotNull] Graph<ExecutionStep> executionSteps)
    {
        _ExecutionData = new();
        _ExecutionSteps = executionSteps ?? throw new ArgumentNullException(nameof(executionSteps));
        _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        // Computed once at construction; this sum is the denominator that GetTotalProgress scales
        // every step against.
        _TotalProgressWeight = executionSteps.GetAllItems().Sum(x => x.ProgressWeight);
        ErrorMessages = [];
    }

    public IList<ExecutionError> ErrorMessages { get; }

    public CancellationToken Token => _Settings.Token;

    public FileConflictStrategy ConflictStrategy => _Settings.ConflictStrategy;

    public bool TryGetData<T>(object? key, [NotNullWhen(true)] out T? value)
    {
        return TryGetValue(key, out value);
    }

    public void SetData<T>(object? key, T value)
    {
        lock (_ExecutionData)
        {
            // The entry pairs the caller's key with the static type T, so one key can hold
            // separate values per unrelated type. A later store under the same key whose type
            // equals, derives from or is a base of an earlier one replaces that entry's value.
            _ExecutionData[new DataKey(key, typeof(T))] = value!;
        }
    }

    public void AppendData<T>(object key, T item)
    {
        lock(_ExecutionData)
        {
            // The locks taken inside TryGetValue and SetData are re-entered on the same thread, so
            // the lookup, list creation and Add happen as one step. The new list is stored under
            // type List<T>.
            if(!this.TryGetValue<List<T>>(key, out var data))
            {
                data = [];
                SetData(key, data);
            }

            data.Add(item);
        }
    }

    public void RemoveData<T>(object key, Func<T, bool> predicate)
    {
        lock(_ExecutionData)
        {
            // A list created by AppendData is found here because DataKey treats List<T> and
            // IList<T> as matching types; with no list under the key this is a no-op.
            if(!this.TryGetValue<IList<T>>(key, out var data))
            {
                return;
            }

            // Iterates over a copy so the stored list can be changed mid-loop; each Remove drops
            // the first equal item.
            foreach(var item in data.ToList())
            {
                if (predicate(item))
                {
                    data.Remove(item);
                }
            }
        }
    }

    public int GetTotalProgress(ExecutionStep step, int progress)
    {
        // A step outside the graph gets its own progress back, without clamping.
        if (!_ExecutionSteps.Contains(step)) return progress;

        progress = Math.Min(100, Math.Max(progress, 0));

        // Completed previous steps count fully, and the current step counts by its clamped
        // percentage; integer division truncates. Example: weights 1, 2, 1 (total 4), the current
        // step has weight 2 and follows one step of weight 1, at 50%: (100*1 + 50*2) / 4 = 50.
        return (100 * GetPreviousSteps(step).Sum(x => x.ProgressWeight)
            + progress * step.ProgressWeight)
            / _TotalProgressWeight;
    }

    public virtual IEnumerable<ExecutionStep> GetPreviousSteps(ExecutionStep currentStep)
    {
        return _ExecutionSteps.GetAllPreviousItems(currentStep, includeInput: false);
    }

    public Task<IDisposable> GetExecutionHandle(string executable, CancellationToken? token = null)
    {
        return _Settings.GetExecutionHandle(executable, token);
    }

    public void LogError([NotNull] ExecutionError error)
    {
        ArgumentNullException.ThrowIfNull(error);

        ErrorMessages.Add(error);
    }

    public ExecutionResult GetResult()
    {
        // Either a logged error or a step left in the Failed state makes the run fail; the errors
        // are copied into the result.
        if (ErrorMessages.Any()
            || _ExecutionSteps.GetAllItems().Any(x => x.State is ExecutionState.Failed))
        {
            return new(false, ErrorMessages.ToList());
        }

        return ExecutionResult.Success;
    }

    private bool TryGetValue<T>(object? key, [NotNullWhen(true)] out T? value)
    {
        lock (_ExecutionData)
        {
            // Tries T first, then its base classes, then its interfaces, and returns the first
            // hit. The `is T` check rejects an entry that matched by type compatibility but whose
            // value is not actually a T.
            foreach (var candidate in typeof(T).GetAllImplementedTypes())
            {
                if (_ExecutionData.TryGetValue(new(key, candidate), out var data)
                    && data is T t)
                {
                    value = t;
                    return true;
                }
            }

            value = default!;
            return false;
        }
    }

    /// <summary>
    /// Two keys are equal when their keys are equal and one type is, derives from or implements the
    /// other. The hash uses only the key, so such type-compatible entries land in the same bucket
    /// and can find each other.
    /// </summary>
    private sealed class DataKey
    {
        public DataKey(object? key, Type type)
        {
            Key = key;
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        private object? Key { get; }

        private Type Type { get; }

        private bool Equals(DataKey other)
        {
            return Equals(Key, other.Key)
                && (Type.Implements(other.Type) || other.Type.Implements(Type));
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            return obj is DataKey key && Equals(key);
        }

        public override int GetHashCode()
        {
            return Key?.GetHashCode() ?? 0;
        }
    }
}

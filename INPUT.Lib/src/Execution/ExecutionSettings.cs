/*
 * Carries the run-wide conflict strategy and cancellation token, and limits how many callers may
 * hold a handle for the same executable at once.
 */
using INPUT.Lib.Utilities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.Execution;

public class ExecutionSettings
{
    private bool _allowParallelExecution;
    private readonly Dictionary<string, SemaphoreSlim> _ExecutionWaitHandles;

    public ExecutionSettings(FileConflictStrategy conflictStrategy, bool allowParallelExecution, CancellationToken token)
    {
        _allowParallelExecution = allowParallelExecution;
        _ExecutionWaitHandles = new(StringComparer.OrdinalIgnoreCase);
        ConflictStrategy = conflictStrategy;
        Token = token;
    }

    public FileConflictStrategy ConflictStrategy { get; }

    public CancellationToken Token { get; }

    public async Task<IDisposable> GetExecutionHandle(string? executable, CancellationToken? token = null)
    {
        SemaphoreSlim semaphore;
        lock (_ExecutionWaitHandles)
        {
            // Semaphores are created lazily per executable name, compared case-insensitively, and
            // a null name shares the entry of the empty string. Each semaphore allows five holders
            // when parallel execution is on and one otherwise.
            if (!_ExecutionWaitHandles.TryGetValue(executable ?? "", out semaphore!))
            {
                var parallism = _allowParallelExecution ? MAX_PARALLEL_EXECUTION : 1;
                _ExecutionWaitHandles[executable ?? ""] = semaphore = new SemaphoreSlim(parallism, parallism);
            }
        }

        // Waits on the given token, or on the settings' token when none is passed. Disposing the
        // returned handle releases the slot, so a handle that is never disposed keeps its slot
        // taken.
        await semaphore.WaitAsync(token ?? Token).ConfigureAwait(false);

        return new DisposableCallback(() =>
        {
            semaphore.Release();
        });
    }

    private const int MAX_PARALLEL_EXECUTION = 5;
}

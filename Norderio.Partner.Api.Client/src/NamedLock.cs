/*
 * Serializes async work per string key: each name gets its own one-slot semaphore on first use, so
 * callers with the same name run one at a time. Await AcquireLockAsync, then dispose its result to
 * let the next waiter in.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Norderio.Partner.Api.Client;

internal class NamedLock
{
    private Dictionary<string, SemaphoreSlim> Locks { get; } = [];

    private SemaphoreSlim GetSemaphore(string name)
    {
        // Makes the lookup and insert atomic, so concurrent first callers for a name share one
        // semaphore.
        lock (Locks)
        {
            if (!Locks.TryGetValue(name, out var semaphore))
                return Locks[name] = new(1, 1);
            else
                return semaphore;
        }
    }

    /// <summary>
    /// Waits for the semaphore of <paramref name="name"/>; disposing the result releases it.
    /// </summary>
    public async Task<IDisposable> AcquireLockAsync(string name, CancellationToken cancellationToken)
    {
        SemaphoreSlim semaphore = GetSemaphore(name);
        // On cancellation WaitAsync throws, so no handle is returned and nothing is released.
        await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
        return new SemaphoreRelease(semaphore);
    }

    private sealed class SemaphoreRelease : IDisposable
    {
        private bool _DisposedValue;

        private SemaphoreSlim Semaphore { get; }

        public SemaphoreRelease(SemaphoreSlim semaphore)
        {
            Semaphore = semaphore;
        }

        private void Dispose(bool disposing)
        {
            // Releases only once, even if Dispose is called repeatedly.
            if (!_DisposedValue)
            {
                if (disposing)
                    Semaphore.Release();

                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Carries one frame's data to event handlers and lets them hold up the code that raised the event.
 * A handler calls GetDeferral and disposes the result when it is done. The raiser awaits
 * WaitAsync, which finishes once every deferral is disposed, the timeout passes, or the token is
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Models.Framing;

namespace INPUT.ViewModels.Ffplay;

public class FrameEventArgs : EventArgs
{
    public IFrameData FrameData { get; }

    private readonly List<TaskCompletionSource<bool>> _Deferrals = [];

    public FrameEventArgs(IFrameData frameData)
    {
        FrameData = (frameData is not null)
                  ? frameData
                  : throw new ArgumentNullException(nameof(frameData));
    }

    /// <summary>
    /// Deferrals taken after WaitAsync has started are not waited for.
    /// </summary>
    public IDisposable GetDeferral()
    {
        // Continuations run asynchronously, so a handler's Dispose call does not run the raiser's
        // awaiting code inline.
        var Completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        _Deferrals.Add(Completion);

        return new Deferral(Completion);
    }

    public async Task WaitAsync(TimeSpan? timeSpan = null, CancellationToken token = new())
    {
        using var TimeoutTCS = new CancellationTokenSource(timeSpan ?? Timeout.InfiniteTimeSpan);

        using var CancelTCS = CancellationTokenSource
            .CreateLinkedTokenSource(TimeoutTCS.Token, token);

        // WhenAny does not throw, so a timeout or cancellation ends the wait quietly. With no
        // deferrals, the empty WhenAll is already complete and the wait returns at once.
        await Task
            .WhenAny(Task.Delay(timeSpan ?? Timeout.InfiniteTimeSpan, token),
                    Task.WhenAll(_Deferrals.Select(x => x.Task)))
            .ConfigureAwait(false);
    }

    private record Deferral(TaskCompletionSource<bool> Completion) : IDisposable
    {
        private bool _DisposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }

            // TrySetResult makes a second Dispose harmless.
            Completion.TrySetResult(true);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

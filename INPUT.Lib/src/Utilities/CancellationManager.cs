/*
 * Keeps one current cancellation source. Each GetNextToken call swaps in a fresh source,
 * optionally linked to another token and cancelled by a one-shot timer, then cancels and disposes
 * the source it replaced. Cancel sets the field to null, so the next Token read builds a new
 * source.
 */
using System;
using System.Threading;

namespace INPUT.Lib.Utilities
{
  /// <summary>
  /// Helper class to manage a cancellation token that can be proactively 
  /// cancelled and replaced with a new token to allow for separate operations
  /// </summary>
  public class CancellationManager
  {

    private CancellationTokenSource _TokenSource;
    private ITimer _Timer;

    /// <summary>
    /// With no current source, this calls GetNextToken with no timeout and no link.
    /// </summary>
    public CancellationToken Token => _TokenSource?.Token ?? GetNextToken();

    public void Cancel()
    {
      // The exchange hands the old source to only one caller, which cancels it and then disposes
      // it.
      using (var source = Interlocked.Exchange(ref _TokenSource, null))
      {
        source?.Cancel();
      }
    }

    public CancellationToken GetNextToken
      (
        uint? timeoutSeconds = null,
        CancellationToken? linkedToken = null,
        TimeProvider timeProvider = null
      )
    {
      timeProvider ??= TimeProvider.System;

      ITimer timerToDispose = null;
      CancellationTokenSource newTokenSource;

      if (linkedToken != null)
      {
        newTokenSource = CancellationTokenSource.CreateLinkedTokenSource(linkedToken.Value);
      }
      else
      {
        newTokenSource = new CancellationTokenSource();
      }
      if (timeoutSeconds != null)
      {
        timerToDispose = timeProvider.CreateTimer
          (
            state =>
            {
              if (state is not CancellationTokenSource cts)
              {
                return;
              }
              // The source may already have been disposed by Cancel or a later swap, so that
              // exception is ignored.
              try
              {
                cts.Cancel();
              }
              catch (ObjectDisposedException)
              {
                // ignore
              }
            },
            newTokenSource,
            TimeSpan.FromSeconds(timeoutSeconds.Value),
            Timeout.InfiniteTimeSpan
          );
      }
      using (var oldTokenSource = Interlocked.Exchange(ref _TokenSource, newTokenSource))
      {
        // Stores this call's timer, or null when no timeout was given, and disposes the previous
        // timer.
        using (Interlocked.Exchange(ref _Timer, timerToDispose))
        {
          // dispose timer
        }
        oldTokenSource?.Cancel();
        return newTokenSource.Token;
      }
    }
  }
}

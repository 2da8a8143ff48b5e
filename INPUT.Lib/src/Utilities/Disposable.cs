/*
 * Base for the dispose pattern. Dispose and the finalizer both call the abstract Dispose(bool),
 * and DisposableCallback runs its action only on an explicit Dispose, not from the finalizer.
 */
using System;

namespace INPUT.Lib.Utilities
{

  public abstract class Disposable : IDisposable
  {
    protected Disposable()
    {
    }

    ~Disposable()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      // After an explicit Dispose, the finalizer call is no longer needed.
      GC.SuppressFinalize(this);
    }

    protected abstract void Dispose(bool disposing);
  }

  public class DisposableCallback : Disposable
  {
    private readonly Action _DisposeCallback;

    public DisposableCallback(Action disposeCallback)
    {
      _DisposeCallback = disposeCallback ?? throw new ArgumentNullException(nameof(disposeCallback));
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _DisposeCallback();
      }
    }
  }
}

/*
 * Creates debounced actions: each wraps a one-shot System.Timers timer whose Elapsed handler runs
 * the callback, and every Invoke restarts the countdown.
 */
using System;
using INPUT.Lib.Utilities;
using System.Timers;
using Timer = System.Timers.Timer;

namespace INPUT.Utilities
{
    public class DelayedActionFactory : IDelayedActionFactory
    {
        public IDelayedAction CreateDelayedAction(Action action, TimeSpan delay)
        {
            return new DelayAction(action, delay);
        }

        private class DelayAction : Disposable, IDelayedAction
        {
            private readonly Timer _Timer;
            private readonly Action _Callback;
            private bool _Disposed;

            public DelayAction(Action callback, TimeSpan delay)
            {
                // With AutoReset off, the timer fires once per start rather than repeatedly.
                this._Timer = new Timer(delay.TotalMilliseconds) { AutoReset = false };
                this._Timer.Elapsed += this.TimerOnElapsed;
                this._Callback = callback;
            }

            protected override void Dispose(bool disposing)
            {
                if(this._Disposed) return;
                if(disposing) this._Timer.Dispose();
                this._Disposed = true;
            }

            /// <summary>
            /// No synchronizing object is set on the timer, so this runs on a thread-pool thread.
            /// </summary>
            private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
            {
                this._Callback.Invoke();
            }

            public void Invoke()
            {
                // Stop then Start resets the interval, so with a 1 s delay, calls made 0.5 s apart
                // keep postponing the callback until a full second passes with no call.
                this._Timer.Stop();
                this._Timer.Start();
            }
        }
    }
}

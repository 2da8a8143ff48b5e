/*
 * Lets message handlers hold up the sender: each GetDeferral registers a pending completion,
 * settled by disposing the returned deferral or calling Fail, and WaitAsync lets the sender await
 * them all with an optional timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.Messages;

public abstract record DeferrableMessage
{
    readonly List<TaskCompletionSource<bool>> _Deferrals = [];

	public IDeferral GetDeferral()
    {
		// Running continuations asynchronously keeps the sender's resumption from running inline
		// inside the handler's Dispose or Fail call.
		TaskCompletionSource<bool> source = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );

		_Deferrals.Add( source );

		return new Deferral( source );
	}

	public async Task WaitAsync( TimeSpan? timeSpan = null, CancellationToken token = default )
	{
		using CancellationTokenSource cts = new CancellationTokenSource( timeSpan ?? Timeout.InfiniteTimeSpan );
		using CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource( cts.Token, token );

		Task delay = Task.Delay( timeSpan ?? Timeout.InfiniteTimeSpan, token );

		IReadOnlyList<Task> tasks = [ ..from d in _Deferrals select d.Task ];

		// Returns when every deferral settles or the delay ends; with no deferrals it returns at
		// once, and a cancelled token ends the wait without throwing.
		await Task.WhenAny( delay, Task.WhenAll( tasks ) ).ConfigureAwait( false );

		IReadOnlyList<Task> all = [ delay, ..tasks ];

		IReadOnlyList<Exception> exceptions = [ ..from x in all where x.IsFaulted from ex in x.Exception?.InnerExceptions ?? Enumerable.Empty<Exception>() select ex ];

		// A single failure is rethrown as is; several are wrapped together.
		if ( exceptions is [ {} e ] )
			throw e;

		if ( exceptions.Count > 1 )
			throw new AggregateException( exceptions );
	}

	record Deferral( TaskCompletionSource<bool> Completion ) : IDeferral
    {
		bool Disposed { get; set; }

		protected virtual void Dispose( bool disposing )
		{
			if ( Disposed )
				return;

			Disposed = true;

			Completion.TrySetResult( true );
		}

		public void Dispose()
		{
			Dispose( true );

			GC.SuppressFinalize( this );
		}

		public void Fail( Exception exception )
		{
			if ( Disposed )
				return;

			Completion.TrySetException( exception );
		}
	}
}

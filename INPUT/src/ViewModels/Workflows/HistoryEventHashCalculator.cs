using System;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using Microsoft.Extensions.Hosting;

namespace INPUT.ViewModels.Workflows;

/// <summary>
/// Calculates the hashes of the input and output of each
/// <see cref="HistoryEvent"/> enqueued for processing.
/// </summary>
public class HistoryEventHashCalculator(IMessenger messenger) : BackgroundService, IHistoryEventHashCalculator
{
	/// <summary>
	/// Unbounded, so enqueueing never waits or drops records.
	/// </summary>
	private Channel<HistoryEvent> Channel { get; } = System.Threading.Channels.Channel.CreateUnbounded<HistoryEvent>();
	private IMessenger Messenger { get; } = messenger;

	public ValueTask AddFile(HistoryEvent fileRef) => Channel.Writer.WriteAsync(fileRef);

	protected override async Task ExecuteAsync(CancellationToken token)
	{
		try
		{
			await foreach (HistoryEvent workflowHistoryEvent in Channel.Reader.ReadAllAsync(token).ConfigureAwait(false))
			{
				// Hash work for one record runs in parallel across its files, but records are
				// taken one at a time, so messages for a record are sent only after all its files
				// finish.
				await Parallel.ForEachAsync(workflowHistoryEvent.Inputs.Concat(workflowHistoryEvent.Outputs), token, async (f, t) =>
				{
					await f.CalculateHashes(t).ConfigureAwait(false);
				}).ConfigureAwait(false);

				// The item-changed message goes out before the processed message, so listeners see
				// updated hashes first.
				Messenger.Send<ProjectItemChangedMessage>();
				Messenger.Send(new HistoryEventProcessed(workflowHistoryEvent));
			}
		}
		catch (OperationCanceledException)
		{
			// Shutdown requested.
		}
	}
}

/// <summary>
/// Message sent once <see cref="HistoryEventHashCalculator"/> has finished
/// calculating the hashes on <paramref name="Event"/>.
/// </summary>
public record HistoryEventProcessed(HistoryEvent Event);

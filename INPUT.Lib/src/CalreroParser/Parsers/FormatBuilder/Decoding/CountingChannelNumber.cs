using System;
using System.Collections.Generic;
using System.Threading;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

/// <summary>
/// An assembly format for counting a channel (spread-spectrum radio channel) number, where we do not have the 
/// specific channel number, just the frequency at the time of reception.
/// </summary>
public static class CountingChannelNumber
{
	/// <summary>
	/// A scope for counting a channel number.
	/// </summary>
	public static IDisposable Use()
	{
		// Each scope starts with an empty list, so channel numbering restarts from 0 within that
		// async flow.
		ChannelCache.Value = [];
		return new ResetScope();
	}

	/// <summary>
	/// Counting Channel is a way to produce a channel number from the received frequency times,
	/// to make up for the lack of produce the true spread-spectrum radio channel number.
	/// The time is converted into a counter for successive frames that are within a certain window
	/// of time of each other. A different number indicates another channel.
	/// </summary>
	public static long CountingChannel(long value, long precision)
	{
		// Called outside a scope, this creates a list that lasts until a later scope resets it.
		var values = ChannelCache.Value ??= [];
		for (var i = 0; i < values.Count; i++)
		{
			// The first earlier time that lies within the precision claims the value, and that
			// entry moves forward to the current time. With precision 10 and stored times [100,
			// 205], the value 208 returns channel 1.
			if (value - values[i] < precision)
			{
				// if we find a difference that's smaller than the precision, store the current value and return the index as the offset
				values[i] = value;
				return i;
			}
		}

		// otherwise, store a new value, which is the new high number
		values.Add(value);
		return values.Count - 1;
	}

	static AsyncLocal<List<long>> ChannelCache { get; } = new();

	readonly struct ResetScope : IDisposable
	{
		public void Dispose()
		{
			// Clearing this only affects the current async flow; flows that had already branched
			// off keep their own list.
			ChannelCache.Value = null;
		}
	}
}

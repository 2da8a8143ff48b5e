namespace INPUT.Lib.CalreroParser.Parsers.Avigilon.Channels;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommunityToolkit.Diagnostics;
using global::INPUT.Lib.Models;
using Stream = System.IO.Stream;

/// <summary>
/// Avigilon generates the Calrero streams. We update these stream types slightly to include any indexing information.
/// <para>
/// Since this is just a boxing for serialized structures, we include helpers to read and map that structure.
/// </para>
/// </summary>
public abstract record AveChannelBase
{
	/// <summary>
	/// Offset and Length stay settable so a chunk can be moved or trimmed in place; End is always
	/// derived, e.g. offset 100 and length 40 give End 140.
	/// </summary>
	public record struct Chunk(long Offset, long Length = 0)
	{
		public long Offset { get; set; } = Offset;

		public long Length { get; set; } = Length;

		public long End => Offset + Length;

		public int StreamIndex { get; init; }

		public DateTime? TimeContext { get; init; }

		/// <summary>
		/// When <see cref="TimeContext"/> has a value, this would indicate ticks of time available to apply from
		/// that date. Be mindful of identifying where the time ended within a channel stream frame.
		/// <br />
		/// Offset
		///  |
		///  |---------- Channel Frame -----------| ... Chunk Frame End
		///                                                   |---- Chunk Start
		///                        |---- Time End Marker -----|
		///  | Time Offset --------|
		/// </summary>
		public long TimeOffset { get; init; }

		/// <summary>
		/// When multiple packets are assigned to a single <see cref="AveFrame"/>, this side-channel allows us to store
		/// the sizes of those packets in sequential order so we can restore packetization order.
		/// <br />
		/// This is an alternate to reading innate packet sizes from the channel (which lowers performance). Memory is
		/// on our hands... but make sure to limit your channel outputs to not flood your machine.
		/// </summary>
		public ReadOnlyMemory<long> Packets { get; init; }
	}

	/// <summary>
	/// Fragments holds the sizes of the packets packed into this frame, in order; their sum is
	/// expected to match the bytes read from Offset.
	/// </summary>
	public record struct AveFrame(long Offset, long Length)
	{
		public long Offset { get; set; } = Offset;

		public long Length { get; set; } = Length;

		public long End => Offset + Length;

		public int StreamIndex { get; init; }

		public DateTime? Timestamp { get; init; }

		/// <summary>
		/// When multiple packets are assigned to a single <see cref="AveFrame"/>, this side-channel allows us to store
		/// the sizes of those packets in sequential order so we can restore packetization order.
		/// <br />
		/// This is an alternate to reading innate packet sizes from the channel (which lowers performance). Memory is
		/// on our hands... but make sure to limit your channel outputs to not flood your machine.
		/// </summary>
		public ReadOnlyMemory<long> Fragments { get; init; }
	}

	/// <summary>
	/// Calrero streams line each channel of interest in the raw data. Certain channels are delivered with useful headers
	/// though for other channels, we need to make a little extra effort to ensure the channel types are understood
	/// by ffmpeg.
	/// </summary>
	public virtual BinaryWriter Header(Stream stream, AveFrame packet) => new(stream, Encoding.ASCII, true);

	/// <summary>
	/// Carving splits up the single packets into something that can be paired up with the serialized channel
	/// structures. Carving allows us to then supply frame packets with timestamps.
	/// </summary>
	public virtual IEnumerable<AveFrame> Carve(Chunk chunk, Stream stream)
	{
		// The base carve yields the whole chunk as one frame, with no timestamp and the chunk's
		// packet sizes passed through.
		yield return new AveFrame(chunk.Offset, chunk.Length)
		             {
			             StreamIndex = this.Id,
			             Fragments   = chunk.Packets,
		             };
	}

	/// <summary>
	/// Supply a buffer big enough to contain the data of a frame. The buffer only grows when a packet is larger than
	/// what it already holds.
	/// </summary>
	private Memory<byte> Buffer { get; set; } = new Memory<byte>();

	/// <summary>
	/// Each yielded memory points into one shared buffer, so it has to be consumed before the next
	/// item is requested.
	/// </summary>
	public virtual IEnumerable<ReadOnlyMemory<byte>> Read(AveFrame frame, Stream stream)
	{
		// Seeking once is enough because the packets sit back to back from the frame offset.
		stream.Position = frame.Offset;

		var packetSizes = frame.Fragments;

		for (var packetIndex = 0; packetIndex < packetSizes.Length; packetIndex++)
		{
			var packetSize = packetSizes.Span[packetIndex];

			// The size must fit in the remaining stream and in one array, which also makes the
			// later int cast safe.
			Guard.IsBetweenOrEqualTo(packetSize, 0L, Math.Min(stream.Length - stream.Position, Array.MaxLength), "size");

			var buffer = Buffer;

			// The buffer only grows, so a single large packet keeps its size for every later read
			// on this channel.
			if (buffer.Length < packetSize)
				Buffer = new byte[packetSize];

			buffer = Buffer;

			// One Read call may return fewer bytes than asked for; the guard below then throws
			// rather than hand back a short packet.
			var memory = buffer[..stream.Read(Buffer[..(int)packetSize].Span)];

			Guard.IsEqualTo(packetSize, memory.Length, "size");

			yield return memory;
		}
	}

	public int Id { get; init; }

	public string Name { get; init; }

	public Ratio TimeBase { get; init; } = new(1, 1);

	/// <inheritdoc />
	public override string ToString()
	{
		StringBuilder builder = new();

		builder.Append(nameof(AveChannelBase));
		builder.Append(" { ");

		if (PrintMembers(builder)) builder.Append(' ');

		builder.Append('}');

		return builder.ToString();
	}

	/// <inheritdoc />
	protected virtual bool PrintMembers(StringBuilder builder)
	{
		// Name can be null, in which case nothing is printed after "Name = ".
		builder.Append($"Id = {Id.ToString()}");

		builder.Append($", Name = {Name}");

		builder.Append($", TimeBase = {TimeBase}");

		return true;
	}
}

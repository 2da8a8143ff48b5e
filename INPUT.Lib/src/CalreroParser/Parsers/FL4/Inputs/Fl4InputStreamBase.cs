/*
 * Base for FL4 stream writers: Parse reads each vault frame's bytes, records a parsed frame, and
 * passes the bytes to Write, which subclasses may override. One pooled buffer and one input stream
 * are reused across frames, and the stream is reopened only when a frame's File differs.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.CalreroParser.Parsers.FL4.Models;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;

internal abstract class Fl4InputStreamBase
{
	/// <summary>
	/// CaptureDateTime is counted in days from this UTC date, so 1.5 gives noon on the following
	/// day.
	/// </summary>
	protected static DateTime Epoch { get; } = DateTime.SpecifyKind(new DateTime(1858, 11, 16), DateTimeKind.Utc);

	/// <summary>
	/// Keeps the buffer only when it is strictly longer than needed, so an exact-size buffer is
	/// replaced; null is allocated.
	/// </summary>
	internal static void EnsureEnoughSpace(int length, [NotNull] ref MemoryOwner<byte>? buffer)
	{
		if (buffer?.Length > length)
		{
			return;
		}

		buffer?.Dispose();
		buffer = MemoryOwner<byte>.Allocate(length);
	}

	/// <summary>
	/// Compares FileInfo by reference, so two separate FileInfo objects for the same path cause a
	/// reopen.
	/// </summary>
	internal static void EnsureFileOpen(IVaultFrame frame, [NotNull] ref FileInfo? file, [NotNull] ref Stream? stream)
	{
		if (stream is not null && ReferenceEquals(file, frame.File))
		{
			return;
		}

		stream?.Dispose();
		stream = frame.File.OpenRead();
		file   = frame.File;
	}

	protected abstract CalreroParsedSegmentType SegmentType { get; }

	public abstract CalreroParsedSegment Parse(IEnumerable<IVaultFrame> frames, FileInfo outputFile);

	protected virtual void Write(Memory<byte> memory, Stream stream) => stream.Write(memory.Span);

	protected CalreroParsedSegment Parse(IEnumerable<IVaultFrame> frames, Stream stream)
	{
		MemoryOwner<byte>? buffer  = null;
		FileInfo?          file    = null;
		Stream?            iStream = null;

		try
		{
			var outputFrames = new List<CalreroParsedFrame>();

			foreach (var read in frames)
			{
				EnsureFileOpen(read, ref file, ref iStream);
				var inputStreamPosition = read.FrameOffset;
				iStream.Position = inputStreamPosition;

				// Clamped at zero, so an offset past the end of the file yields an empty read and
				// no bytes written.
				var available   = Math.Max(0L, iStream.Length - iStream.Position);
				var frameLength = (int)Math.Min(read.FrameLength, available);

				EnsureEnoughSpace(frameLength, ref buffer);
				var length = iStream.Read(buffer.Span[..frameLength]);
				var memory = buffer.Memory[..length];

				// BytePosition is taken before Write, so it marks where the frame starts in the
				// output; FrameLength keeps the declared length even if fewer bytes were read.
				outputFrames.Add(new CalreroParsedFrame()
				                 {
					                 BytePosition = stream.Position,
					                 Timestamp    = Epoch.AddDays(read.CaptureDateTime),
					                 StartOfVideo = read.FrameOffset,
					                 FrameLength  = read.FrameLength,
					                 FrameType    = read.IsIFrame ? CalreroParsedFrame.FrameTypes.Reference : CalreroParsedFrame.FrameTypes.NonReference,
				                 });
				Write(memory, stream);
			}

			return new CalreroParsedSegment()
			       {
				       Frames      = outputFrames,
				       SegmentType = SegmentType,
			       };
		}
		finally
		{
			// Only the reusable buffer and the input stream are disposed; the output stream stays
			// with the caller.
			buffer?.Dispose();
			iStream?.Dispose();
		}
	}
}

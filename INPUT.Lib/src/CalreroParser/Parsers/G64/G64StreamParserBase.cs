using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norderio.Ffmpeg.Format;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

/// <summary>
/// Base class for G64 stream parsers, which handle parsing of audio and video data from G64 files.
/// Provides properties for rotation, reader, and frames, as well as methods for detecting the appropriate parser type.
/// </summary>
/// <seealso cref="System.IEquatable&lt;CalreroParser.Parsers.G64.G64StreamParserBase&gt;" />
internal abstract record G64StreamParserBase
	: IEquatable<G64StreamParserBase>
{
	public G64StreamParserBase(BinaryReader reader, IReadOnlyList<G64Frame> frames)
	{
		Reader = reader ?? throw new ArgumentNullException(nameof(reader));
		Frames = frames ?? throw new ArgumentNullException(nameof(frames));
	}

	public abstract CalreroParsedSegmentType SegmentType { get; }

	public virtual string Format => "mp4";

	/// <summary>
	/// The rotation angle of the parser output in degrees; 0 when the output is not rotated.
	/// </summary>
	public double Rotation { get; init; }

	/// <summary>
	/// The `Reader` properties identify the BinaryReader instance used by the parser to read data from the input stream.
	/// This allows the parser to access and process the input data as needed during the parsing operation.
	/// </summary>
	public BinaryReader Reader { get; init; }

	/// <summary>
	/// The `Frames` identify a collection of <see cref="G64Frame"/> instances that represent the individual frames,
	/// or data chunks, parsed from the input stream. Each frame in the collection contains metadata and offset
	/// information for accessing the raw data of that frame in the original stream.
	/// </summary>
	public IReadOnlyList<G64Frame> Frames { get; init; }

	/// <summary>
	/// Configures the output for writing frame data.
	/// </summary>
	/// <returns>A <see cref="IG64FrameWriter"/> instance for writing frame data.</returns>
	public virtual IG64FrameWriter ConfigureOutput(Stream output)
	{
		return new StreamFrameWriter(output);
	}

	/// <summary>
	/// The `Detect` static method is a factory method used to create an appropriate <see cref="G64StreamParserBase"/> instance
	/// based on the content type of the provided frames. It analyzes the frames to determine whether they contain audio data (e.g., WAV) or RTP stream data,
	/// and then returns a corresponding parser instance configured with the appropriate settings for that content type.
	/// </summary>
	public static G64StreamParserBase? Detect(
		BinaryReader reader,
		IEnumerable<G64Frame> frames)
	{
		// Copies the frames once so the list can be counted and shared by the parser.
		var readOnlyFrames = frames.ToList();

		if (readOnlyFrames.Count == 0)
		{
			return null;
		}

		// The first frame's content type picks the path for every frame; an empty list or an
		// unknown type gives no parser.
		return readOnlyFrames[0].ContentType switch
		{
			G64Frame.FrameContentType.Wav => new G64MulawParser(reader, readOnlyFrames),
			G64Frame.FrameContentType.Rtp => G64RtpParser.Detect(reader, readOnlyFrames),
			_ => null
		};
	}

	public IEnumerable<CalreroParsedFrame> Parse(
		IG64FrameWriter context, CancellationToken cancellationToken = default)
	{
		var inputStream = Reader.BaseStream;
		Memory<byte> buffer = default;

		foreach (var frame in Frames)
		{
			cancellationToken.ThrowIfCancellationRequested();

			// Clamped like in detection, so a frame running past the end of the stream is cut
			// short instead of failing.
			var length = (int)Math.Min(frame.DataLength, Math.Max(0L, inputStream.Length - frame.DataOffset));

			// The buffer only grows and is reused across frames, so payloads written for one frame
			// must not be kept after the next read.
			if (buffer.Length < length)
			{
				buffer = new byte[length];
			}

			// The output position is taken before this frame's data is written, so it marks where
			// the frame starts in the output.
			var parsedFrame = new CalreroParsedFrame()
			{
				Timestamp = frame.Timestamp,
				OriginalOffset = frame.DataOffset,
				BytePosition = context.Position
			};

			// This yields before the frame is written; the caller resumes enumeration to write it,
			// and stopping early leaves it unwritten.
			yield return parsedFrame;

			inputStream.Position = frame.DataOffset;

			var data = buffer.Slice(0, inputStream.Read(buffer.Span[..length]));
			// An empty root segment lets the payloads be chained even when Parse yields none,
			// which gives an empty sequence.
			var root = new MemorySegment<byte>(ReadOnlyMemory<byte>.Empty);

			var end = Parse(frame, data)
				.Aggregate(root, (segment, payload) => segment.Append(payload));

			// The sequence runs from the empty root to the full length of the last segment
			// appended.
			var readOnlySequence = new ReadOnlySequence<byte>(root, 0, end, end.Memory.Length);

			context.Write(readOnlySequence);
		}
	}

	protected virtual IEnumerable<ReadOnlyMemory<byte>> Parse(
		G64Frame frame, ReadOnlyMemory<byte> data)
	{
		yield return data;
	}

	private class MemorySegment<T> : ReadOnlySequenceSegment<T>
	{
		public MemorySegment(ReadOnlyMemory<T> memory)
		{
			Memory = memory;
		}

		public MemorySegment<T> Append(ReadOnlyMemory<T> memory)
		{
			// RunningIndex adds up the lengths of all earlier segments, as ReadOnlySequence
			// expects; for example, after segments of 0, 160 and 200 bytes the next starts at 360.
			var segment = new MemorySegment<T>(memory)
			{
				RunningIndex = RunningIndex + Memory.Length
			};

			Next = segment;

			return segment;
		}
	}

	protected class StreamFrameWriter : Disposable, IG64FrameWriter
	{
		private Stream stream;

		public StreamFrameWriter(Stream stream)
		{
			this.stream = stream;
		}

		public StreamFrameWriter(BinaryWriter writer)
			: this(writer.BaseStream)
		{
			Writer = writer;
		}

		private BinaryWriter Writer { get; }

		public long Position => stream.Position;

		public void Write(ReadOnlySequence<byte> data)
		{
			var position = data.Start;

			while (data.TryGet(ref position, out var segment))
			{
				stream.Write(segment.Span);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The BinaryWriter, when given, is disposed first and then the stream below it.
				Writer?.Dispose();
				stream.Dispose();
			}

			return;
		}
	}
	
	protected class FfmpegContextWriter(FormatContext context) : Disposable, IG64FrameWriter
	{
		private FormatContext Context { get; } = context;
		
		public long Position => Context.IOContext.Position;

		public void Write(ReadOnlySequence<byte> data)
		{
			// The packet is sized to the whole sequence, so all payload segments of a frame become
			// one muxer packet.
			var packet = new global::Norderio.Ffmpeg.Codec.Packet((ulong)data.Length);
			try
			{
				data.CopyTo(packet.Data);
				Context.WriteFrame(ref packet);
			}
			finally
			{
				packet.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The trailer is written before the context is disposed, so the muxed file is
				// finished.
				Context.WriteTrailer();
				Context?.Dispose();
			}
		}
	}

	public virtual bool Equals(G64StreamParserBase? other)
	{
		// Comparison uses the reference identity of Reader and Frames, so two parsers over equal
		// but separate frame lists are not equal.
		return ReferenceEquals(this, other) || other is not null &&
			EqualityContract == other.EqualityContract &&
			EqualityComparer<double>.Default.Equals(Rotation, other.Rotation) &&
			EqualityComparer<BinaryReader>.Default.Equals(Reader, other.Reader) &&
			EqualityComparer<IReadOnlyList<G64Frame>>.Default.Equals(Frames, other.Frames);
	}

	public override int GetHashCode()
	{
		var hashCode = EqualityContract.GetHashCode();
		hashCode = (hashCode * -1521134295) + Rotation.GetHashCode();
		hashCode = (hashCode * -1521134295) + EqualityComparer<BinaryReader>.Default.GetHashCode(Reader);
		hashCode = (hashCode * -1521134295) + EqualityComparer<IReadOnlyList<G64Frame>>.Default.GetHashCode(Frames);
		return hashCode;
	}

	public override string? ToString()
	{
		var stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("G64StreamParserBase");
		stringBuilder.Append(" { ");

		if (PrintMembers(stringBuilder))
		{
			stringBuilder.Append(' ');
		}

		stringBuilder.Append("}");
		return stringBuilder.ToString();
	}

	protected virtual bool PrintMembers(System.Text.StringBuilder builder)
	{
		builder.Append("Format = ");
		builder.Append((object?)Format);
		builder.Append(", SegmentType = ");
		builder.Append(SegmentType.ToString());
		builder.Append(", Rotation = ");
		builder.Append(Rotation);
		builder.Append(", Reader = ");
		builder.Append((object?)Reader);
		builder.Append(", Frames = ");
		builder.Append((object?)Frames);

		return true;
	}
}

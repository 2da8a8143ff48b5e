/*
 * Produces mu-law audio output for G64 frames, either from frames that already hold raw audio or,
 * through the nested Rtp record, from RTP packets carried in frames. ConfigureOutput wraps the
 * destination stream in a WAV stream writer with a mu-law header and returns that as the frame
 * writer. For plain frames, Parse trims the trailing four bytes of each frame. The Rtp variant
 * keeps its RTP packet splitting and only borrows segment type and output setup from an inner
 * G64MulawParser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using INPUT.Lib.CalreroParser.Wave;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

/// <summary>
/// Parser for Mu-Law encoded audio data found in G64 files.
/// </summary>
/// <seealso cref="G64StreamParserBase" />
internal record G64MulawParser : G64StreamParserBase
{
	/// <summary>
	/// Always Audio; the copy constructor carries it over, and it is folded into equality and the
	/// hash code.
	/// </summary>
	private readonly CalreroParsedSegmentType segmentType = CalreroParsedSegmentType.Audio;

	/// <summary>
	/// Initializes a new instance of the <see cref="G64MulawParser"/> class.
	/// </summary>
	/// <param name="reader">The reader.</param>
	/// <param name="frames">The frames.</param>
	public G64MulawParser(BinaryReader reader, IReadOnlyList<G64Frame> frames)
		: base(reader, frames)
	{
	}

	public override CalreroParsedSegmentType SegmentType => segmentType;

	public override IG64FrameWriter ConfigureOutput(Stream output)
	{
		var header = new WavHeader(INPUT.Lib.Utilities.WavFormat.Mulaw, 1, 8000, 8);
		// A new header and writer are built on each call, so each output stream gets its own WAV
		// wrapper.
		var writer = new WaveStreamWriter(output, header, false);
		return new StreamFrameWriter(writer);
	}

	protected override IEnumerable<ReadOnlyMemory<byte>> Parse(G64Frame frame, ReadOnlyMemory<byte> data)
	{
		// Frames shorter than four bytes yield nothing; otherwise all but the last four bytes are
		// passed on, so a 164-byte frame yields 160 bytes.
		if (data.Length >= 4)
		{
			yield return data[..^4];
		}
	}

	public override string ToString()
	{
		var stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("G64MulawParser");
		stringBuilder.Append(" { ");
		// The base PrintMembers always returns true, so a space always precedes the closing brace.
		if (PrintMembers(stringBuilder))
		{
			stringBuilder.Append(' ');
		}

		stringBuilder.Append('}');
		return stringBuilder.ToString();
	}

	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
		return base.PrintMembers(builder);
	}

	public override int GetHashCode()
	{
		var hashCode = base.GetHashCode();
		hashCode = (hashCode * -1521134295) + global::System.Collections.Generic.EqualityComparer<CalreroParsedSegmentType>.Default.GetHashCode(segmentType);
		return hashCode;
	}

	public virtual bool Equals(G64MulawParser? other)
	{
		return ReferenceEquals(this, other)
			|| (base.Equals(other)
			&& global::System.Collections.Generic.EqualityComparer<CalreroParsedSegmentType>.Default.Equals(segmentType, other.segmentType)
			);
	}

	/// <summary>
	/// Copy constructor used by with expressions; it keeps the segment type alongside the base
	/// state.
	/// </summary>
	protected G64MulawParser(G64MulawParser original)
		: base(original)
	{
		segmentType = original.segmentType;
	}

	/// <summary>
	/// Parser for the Mulaw audio found in an RTP stream, typically found in G64 files.
	/// </summary>
	/// <seealso cref="G64RtpParser" />
	public record Rtp : G64RtpParser
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="G64MulawParser.Rtp"/> class.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="frames">The frames.</param>
		public Rtp(BinaryReader reader, IReadOnlyList<G64Frame> frames)
			: base(reader, frames)
		{
			// The inner parser shares the reader and frames but is only asked for SegmentType and
			// ConfigureOutput. Rtp does not override Parse, so frames are split by
			// G64RtpParser.Parse and the four-byte trim does not apply here.
			Parser = new(reader, frames);
		}

		private G64MulawParser Parser { get; }

		public override CalreroParsedSegmentType SegmentType => Parser.SegmentType;

		public override IG64FrameWriter ConfigureOutput(Stream output)
		{
			return Parser.ConfigureOutput(output);
		}

		public override string ToString()
		{
			var stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("Rtp");
			stringBuilder.Append(" { ");
			if (PrintMembers(stringBuilder))
			{
				stringBuilder.Append(' ');
			}

			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}

		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			return base.PrintMembers(builder);
		}

		public override int GetHashCode()
		{
			var hashCode = base.GetHashCode();
			hashCode = (hashCode * -1521134295) + global::System.Collections.Generic.EqualityComparer<G64MulawParser>.Default.GetHashCode(Parser);
			return hashCode;
		}

		public virtual bool Equals(Rtp? other)
		{
			return ReferenceEquals(this, other)
				|| (base.Equals(other)
				&& global::System.Collections.Generic.EqualityComparer<G64MulawParser>.Default.Equals(Parser, other.Parser)
				);
		}

		protected Rtp(Rtp original)
			: base(original)
		{
			// Copies made by with, such as the one Detect returns, share the same inner parser
			// instance.
			Parser = original.Parser;
		}
	}
}

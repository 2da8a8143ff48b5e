/*
 * Reads RTP packets out of G64 frame data and uses the first recognisable payload to choose a
 * stream parser. Detect reads each frame's bytes from the reader's stream and walks them with
 * Packets. It tests each payload against an ordered list of patterns that select H264, HEVC,
 * MPEG4, AAC or mu-law parsers, and stops after the frame that gives a match. Metadata packets
 * seen along the way set a rotation of 180, which is applied to the chosen parser through a with
 * copy. Parse passes the header-stripped payloads on in order.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.CalreroParser.Utilities.H264;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal abstract record G64RtpParser : G64StreamParserBase
{
	private static ReadOnlyMemory<byte> Rotation180 { get; } = "\u0004180\0"u8.ToArray();

	public G64RtpParser(BinaryReader reader, IReadOnlyList<G64Frame> frames)
		: base(reader, frames)
	{
	}

	public static G64StreamParserBase? Detect(
		BinaryReader reader,
		IReadOnlyList<G64Frame> frames)
	{
		if (frames.Count == 0)
		{
			return null;
		}

		var stream = reader.BaseStream;
		double rotation = 0;
		G64StreamParserBase? detected = null;

		// Starts empty and is replaced only when a frame needs more room, so one buffer serves all
		// frames.
		var buffer = new Memory<byte>();

		foreach (var frame in frames)
		{
			// Clamped to what the stream holds past the offset: DataLength 500 at offset 800 in a
			// 1000-byte stream reads 200 bytes, and an offset past the end gives 0.
			var length = (int)Math.Min(frame.DataLength, Math.Max(0L, stream.Length - frame.DataOffset));

			if (buffer.Length < length)
			{
				buffer = new byte[length];
			}

			stream.Position = frame.DataOffset;

			var data = buffer.Slice(0, stream.Read(buffer.Span[..length]));

			foreach (var (header, payload) in Packets(data))
			{
				if (header.PayloadType == (int)PayloadType.Metadata)
				{
					// Only the first 32 bytes of a metadata payload are searched for the marker.
					var metadata = payload[..Math.Min(payload.Length, 32)];
					if (metadata.Span.IndexOf(Rotation180.Span) >= 0)
					{
						rotation = 180;
					}
				}

				// The ??= keeps the first match, while later packets in the same frame are still
				// checked for rotation. Arms run in order, and payload type 0 is excluded from the
				// NAL-based arms. Types 0 or 97 fall back to mu-law unless the payload begins 0,
				// 16. An empty payload gives null, so scanning continues.
				detected ??= (header, payload) switch
				{
					(_, { IsEmpty: true }) => null,
					(_, { Span: [0, 0, 0, 1, ..] })
						when new NalHeader(payload.Span[..5]) is { IsValid: true, Type: NalUnitType.Sps } => new G64H264Parser.Raw(reader, frames),
					({ PayloadType: 100 }, { Length: >= 2 })
						when new NalHeader(payload.Span[..1]).Type == NalUnitType.StapA => new G64H264Parser(reader, frames),
					({ PayloadType: not 0 }, { Length: >= 2 })
						when new NalHeader(payload.Span[..1]) is { IsValid: true, Type: NalUnitType.Sps } => new G64H264Parser(reader, frames),
					({ PayloadType: not 0 }, { Length: >= 2 })
						when new NalHeader(payload.Span[..1]).Type == NalUnitType.FuA => new G64H264Parser(reader, frames),
					({ PayloadType: not 0 }, { Length: >= 3 })
						when new HevcHeader(payload.Span[..3]) is { IsValid: true, Type: >= HevcNalUnitType.Vps and <= HevcNalUnitType.Pps } => new G64HevcParser(reader, frames),
					(_, { Span: [0, 0, 1, 32 or 176 or 182, ..] }) => new G64Mpeg4Parser(reader, frames),
					({ PayloadType: 96 }, { Span: [0, 16, _, _, 255, ..] })
						when INPUT.Lib.Utilities.AacHeader.TryParse(payload.Span[4..], out _) => new G64AacParser(reader, frames),
					({ PayloadType: 0 or 97 }, { Length: >= 2 }) => payload.Span[..2] is [0, 16]
						? new G64AacParser(reader, frames)
						: new G64MulawParser.Rtp(reader, frames),
					_ => null
				};
			}

			if (detected is not null)
			{
				break;
			}
		}

		// Rotation stays 0 if no marker appeared in the frames scanned before detection.
		return detected is null ? null : detected with { Rotation = rotation };
	}

	protected override IEnumerable<ReadOnlyMemory<byte>> Parse(
		G64Frame frame, ReadOnlyMemory<byte> data)
	{
		foreach (var (_, payload) in Packets(data))
		{
			yield return payload;
		}
	}

	protected static IEnumerable<G64Packet> Packets(ReadOnlyMemory<byte> data)
	{
		var position = 0;

		// Each packet has a six-byte prefix whose bytes 2 and 3 hold the big-endian length of the
		// RTP packet that follows. For 20 bytes with length 10, the packet spans bytes 6 to 16,
		// and the loop then stops because 16 is not below 14.
		while (position < data.Length - 6)
		{
			var length = BinaryPrimitives.ReadInt16BigEndian(data.Span[(position + 2)..]);

			position += 6;

			// A negative or overrunning length ends the walk; packets already yielded are
			// unaffected.
			if (length < 0 || position + length > data.Length)
			{
				yield break;
			}

			var payload = data.Slice(position, length);
			position += length;

			var header = new RtpPacket(payload.Span);

			// A version other than 2, or a header size outside the payload, also ends the walk.
			// The yielded Payload excludes the RTP header.
			if (header.Version != 2 || header.HeaderSize < 0 || header.HeaderSize > payload.Length)
			{
				yield break;
			}

			var packet = new G64Packet
			{
				Header = header,
				Payload = payload[header.HeaderSize..],
			};

			yield return packet;
		}
	}

	public override string ToString()
	{
		var stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("G64RtpParser");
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
		return hashCode;
	}

	public virtual bool Equals(G64RtpParser? other)
	{
		return ReferenceEquals(this, other)
			|| (base.Equals(other)
			);
	}

	protected G64RtpParser(G64RtpParser original)
		: base(original)
	{
	}

	protected readonly record struct G64Packet
	{
		public required RtpPacket Header { get; init; }

		public required ReadOnlyMemory<byte> Payload { get; init; }

		public void Deconstruct(out RtpPacket header, out ReadOnlyMemory<byte> payload)
		{
			header = Header;
			payload = Payload;
		}
	}

	protected enum PayloadType
	{
		Unknown = 0,
		Metadata = 103,
	}
}

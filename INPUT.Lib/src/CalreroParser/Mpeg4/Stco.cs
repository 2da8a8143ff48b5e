/*
 * Reads an MP4 chunk-offset table into a read-only list of offsets. Parse reads a one-byte
 * version, three flag bytes and a 32-bit entry count. It then reads that many entries: 64-bit ones
 * through Parse64 when the element's local name is "co64", otherwise unsigned 32-bit ones widened
 * to long. Each step returns a new copy built with `with`, and the list members forward to Values.
 */
using INPUT.Lib.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public record Stco(XElement? element = null) : AtomBase<Stco>(element), IReadOnlyList<long>
{
	/// <summary>
	/// An unparsed instance reports zero entries.
	/// </summary>
	private readonly IReadOnlyList<long> listOfInt64 = Array.Empty<long>();
	private readonly byte version;
	private readonly ReadOnlyMemory<byte> flags;

	public override ReadOnlyMemory<byte> FourCc => "stco"u8.ToArray();

	public IReadOnlyList<long> Values { get => listOfInt64; init => listOfInt64 = value; }
	public byte Version { get => version; init => version = value; }
	public ReadOnlyMemory<byte> Flags { get => flags; init => flags = value; }

	public int Count => Values.Count;

	protected override Stco Parse(BigEndianReader reader)
	{
		var result = this with { Version = reader.ReadByte(), Flags = reader.ReadBytes(3), };
		// Parse64 runs on result, not this, so the version and flags just read are kept.
		if (element?.Name.LocalName == "co64")
			return result.Parse64(reader);
		// The count is signed, so a negative value skips the loop and yields an empty list.
		var count = reader.ReadInt32();
		var list = new List<long>();
		for (int i = 0; i < count; i++)
		{
			// Offsets up to 4294967295 fit in long without turning negative.
			var value = reader.ReadUInt32();
			list.Add(value);
		}
		return result with { Values = list };
	}

	private Stco Parse64(BigEndianReader reader)
	{
		// The reader must already be past the version and flag bytes that Parse consumed.
		var count = reader.ReadInt32();
		var list = new List<long>();
		for (int i = 0; i < count; i++)
		{
			var value = reader.ReadInt64();
			list.Add(value);
		}
		return this with { Values = list };
	}

	public long this[int index] => Values[index];

	public IEnumerator<long> GetEnumerator() => Values.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.IEnumerable)Values).GetEnumerator();

	public bool Contains(long value) => Values.Contains(value);
}

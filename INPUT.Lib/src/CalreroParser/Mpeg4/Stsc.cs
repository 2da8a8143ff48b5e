/*
 * Reads the sample-to-chunk table into a dictionary from 1-based first-chunk number to samples per
 * chunk. Every IReadOnlyDictionary member forwards to Values. A run covers chunks from its key
 * until the next key, and MpegTrack.Enumerate relies on this by keeping the last value it found.
 */
using INPUT.Lib.Extensions;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public record Stsc(XElement? element = null) : AtomBase<Stsc>(element), IReadOnlyDictionary<uint, uint>
{
	private readonly IReadOnlyDictionary<uint, uint> values = new Dictionary<uint, uint>();
	private readonly byte version;
	private readonly ReadOnlyMemory<byte> flags;

	public override ReadOnlyMemory<byte> FourCc => "stsc"u8.ToArray();

	public IReadOnlyDictionary<uint, uint> Values { get => values; init => values = value; }
	public byte Version { get => version; init => version = value; }
	public ReadOnlyMemory<byte> Flags { get => flags; init => flags = value; }

	protected override Stsc Parse(BigEndianReader reader)
	{
		var result = this with { Version = reader.ReadByte(), Flags = reader.ReadBytes(3), };
		// Each entry is 12 bytes. Only the first two big-endian words are kept, and the third is
		// read but dropped so that the next entry starts in step.
		Span<byte> localBuffer = stackalloc byte[12];
		var count = reader.ReadInt32();
		var dicts = new Dictionary<uint, uint>();
		for (int i = 0; i < count; i++)
		{
			reader.Read(localBuffer);
			// A repeated first-chunk number overwrites the earlier entry.
			dicts[BinaryPrimitives.ReadUInt32BigEndian(localBuffer[0..4])] = BinaryPrimitives.ReadUInt32BigEndian(localBuffer[4..8]);
		}
		return result with { Values = dicts };
	}

	public IEnumerable<uint> Keys => Values.Keys;
	/// <summary>
	/// Explicit implementation is required because the public Values property returns the
	/// dictionary itself rather than its value sequence.
	/// </summary>
	IEnumerable<uint> IReadOnlyDictionary<uint, uint>.Values => Values.Values;
	public int Count => Values.Count;
	public uint this[uint key] => Values[key];
	public bool ContainsKey(uint key) => Values.ContainsKey(key);
	public bool TryGetValue(uint key, [MaybeNullWhen(false)] out uint value) => Values.TryGetValue(key, out value);
	public IEnumerator<KeyValuePair<uint, uint>> GetEnumerator() => Values.GetEnumerator();
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.IEnumerable)Values).GetEnumerator();
}

/*
 * Reads the sync-sample table into a set of 1-based sample numbers, so that MpegTrack can test
 * with Contains whether a sample is a key frame.
 */
using INPUT.Lib.Extensions;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public record Stss(XElement? element = null) : AtomBase<Stss>(element)
{
	private readonly IReadOnlySet<uint> set = new HashSet<uint>();
	private readonly byte version;
	private readonly ReadOnlyMemory<byte> flags;

	public override ReadOnlyMemory<byte> FourCc => "stss"u8.ToArray();

	public IReadOnlySet<uint> Values { get => set; init => set = value; }
	public byte Version { get => version; init => version = value; }
	public ReadOnlyMemory<byte> Flags { get => flags; init => flags = value; }

	/// <summary>
	/// Counts distinct numbers only, since any duplicates in the atom collapse into one set entry.
	/// </summary>
	public int Count => Values.Count;

	public bool Contains(uint value) => Values.Contains(value);

	protected override Stss Parse(BigEndianReader reader)
	{
		var result = this with { Version = reader.ReadByte(), Flags = reader.ReadBytes(3), };
		// The version byte and three flag bytes come before this entry count. A zero or negative
		// count leaves the set empty.
		var count = reader.ReadInt32();
		var set = new HashSet<uint>();
		for (int i = 0; i < count; i++)
		{
			var offset = reader.ReadUInt32();
			set.Add(offset);
		}
		return result with { Values = set };
	}
}

using System.Xml.Linq;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public abstract record AtomBase<TAtom>(long? Offset, long? Length) where TAtom : AtomBase<TAtom>
{
	/// <summary>
	/// A missing element or an attribute that is absent or not a number leaves Offset or Length
	/// null rather than throwing.
	/// </summary>
	public AtomBase(XElement element) : this(null, null)
	{
		Offset = long.TryParse(element?.Attribute("Offset")?.Value,out var of) ? of : null;
		Length = long.TryParse(element?.Attribute("Length")?.Value,out var le) ? le : null;
	}

	public long? Offset { get; init; } = Offset;
	
	public long? Length { get; init; } = Length;
	
	/// <summary>
	/// The Atom/Box Type four character code.
	/// </summary>
	public abstract ReadOnlyMemory<byte> FourCc { get; }
	
	/// <summary>
	/// Reads the box's payload, which starts after its 8-byte size and type header. A box that was
	/// not found in the document (no Offset) is returned as it is.
	/// </summary>
	public TAtom Parse(Stream stream)
	{
		if (Offset is not { } offset)
		{
			return (TAtom)this;
		}

		using var reader = new BigEndianReader(stream, System.Text.Encoding.ASCII, true);
		stream.Position = offset + 8;
		return Parse(reader);
	}

	protected abstract TAtom Parse(BigEndianReader reader);
}

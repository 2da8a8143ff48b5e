using System.Xml.Linq;
using Norderio.Ffmpeg.Json;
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
	
	protected abstract TAtom Parse(BigEndianReader reader);
}

/*
 * Builds a track's per-sample frame list from the sample-table atoms under its mdia element:
 * key-sample numbers, sample sizes, chunk offsets and samples-per-chunk runs. Parse reads all four
 * from the same stream, then Enumerate pairs each size with its chunk offset, and key-frame flags
 * are attached by sample number.
 */
using INPUT.Lib.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Mpeg4;

public record MpegTrack(XElement? reference = null) : AtomBase<MpegTrack>(reference)
{
	public readonly record struct Frame(bool IsKeyFrame, long? Offset, uint Size);

	private readonly IReadOnlyList<Frame> frames = new List<Frame>();

	public IReadOnlyList<Frame> Frames { get => frames; init => frames = value; }

	public Stss Stss { get; init; } = new(reference?.XPathSelectElement("./mdia//stss"));
	public Stsz Stsz { get; init; } = new(reference?.XPathSelectElement("./mdia//stsz"));
	/// <summary>
	/// Accepts either the 32-bit or 64-bit chunk-offset atom, taking whichever comes first under
	/// mdia.
	/// </summary>
	public Stco Stco { get; init; } = new(reference?.XPathSelectElement("./mdia//*[self::stco or self::co64]"));
	public Stsc Stsc { get; init; } = new(reference?.XPathSelectElement("./mdia//stsc"));

	public override ReadOnlyMemory<byte> FourCc => "trak"u8.ToArray();

	protected override MpegTrack Parse(BigEndianReader reader)
	{
		var stream = reader.BaseStream;

		var stss = Stss.Parse(stream);
		var stsz = Stsz.Parse(stream);
		var stco = Stco.Parse(stream);
		var stsc = Stsc.Parse(stream);

		var list = Enumerate(stsz, stco, stsc)
			.Select((pair, i) => new Frame
			{
				IsKeyFrame = stss.Contains((uint)(i + 1)),
				Offset = pair.offset,
				Size = pair.size
			})
			.ToList();

		return this with { Frames = list, Stss = stss, Stsz = stsz, Stco = stco, Stsc = stsc };
	}

	internal static IEnumerable<(long? offset, uint size)> Enumerate(Stsz stsz, Stco stco, Stsc stsc)
	{
		int sampleIndex = 0;
		uint sampleCount = 0;
		for (int chunk = 0; chunk < stco.Count; chunk++)
		{
			if (stsc.TryGetValue((uint)chunk + 1, out var samples))
				sampleCount = samples;
			// Only a chunk's first sample gets an offset, and later samples in the chunk get null.
			// For example, Stsc {1:3, 3:1} over four chunks yields 3, 3, 1 and 1 samples.
			yield return (stco[chunk], stsz[sampleIndex++]);
			for (int i = 1; i < sampleCount && sampleIndex < stsz.Count; i++)
				yield return (null, stsz[sampleIndex++]);
		}
	}
}

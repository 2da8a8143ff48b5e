  /*
   * Parses an stsz box into the size of every sample, exposed as a read-only list of uint. Parse
   * reads the version and flags, then either one shared sample size or one size per sample, and
   * returns a copy of the record with those values.
   */
  using System.Buffers.Binary; 
  using System.Xml.Linq;
  using INPUT.Lib.Extensions;
namespace INPUT.Lib.CalreroParser.Mpeg4;
public record Stsz : AtomBase<Stsz>,IReadOnlyList<uint>
{
    public Stsz(XElement? element = null) : base(element)
    {
    }
    public override ReadOnlyMemory<byte> FourCc => "stsz"u8.ToArray();
    public IReadOnlyList<uint> Values { get; init; } = [];
    public byte Version { get; init; }
    public ReadOnlyMemory<byte> Flags { get; init; }
    public int Count => Values.Count;
    protected override Stsz Parse(BigEndianReader reader)
    {
        
        var box  = this with
        {
            Version = reader.ReadByte(),
            Flags = reader.ReadBytes(3)
        };
        var sampleSize = reader.ReadUInt32();
        var sampleCount = reader.ReadInt32();
        // A zero sample size means a per-sample table follows. The check rejects a negative count
        // or a table longer than the bytes left; for example, 10 samples need 40 bytes.
        if (sampleCount < 0
            || (sampleSize == 0
                && (long)sampleCount * sizeof(uint) > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new InvalidDataException("stsz sample count exceeds the box data.");
        }
        var entries = new uint[sampleCount];
        if (sampleSize == 0)
        {
            for (var i = 0; i < sampleCount; i++)
            {
                entries[i] = reader.ReadUInt32();
            }
            
        }
        else
        {
            // A non-zero size applies to every sample and no table is read; for example, size 512
            // with count 3 gives [512, 512, 512].
            Array.Fill(entries, sampleSize);
        }

        return box with {Values = entries};
        
    }
    public uint this[int index] => Values[index];
    public bool Contains(uint value) => Values.Contains(value);
    public IEnumerator<uint> GetEnumerator() => Values.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((System.Collections.IEnumerable)Values).GetEnumerator();
}

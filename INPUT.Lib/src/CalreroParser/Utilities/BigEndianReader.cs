using System.Buffers.Binary;
using System.Text;

namespace INPUT.Lib;

/// <summary>
/// A <see cref="BinaryReader"/> whose multi-byte numbers are read big-endian (network order), as
/// MP4 boxes and the DVR containers built on them store them.
/// </summary>
public class BigEndianReader(Stream input, Encoding encoding, bool leaveOpen = false) : BinaryReader(input, encoding, leaveOpen)
{
    public override short ReadInt16() => BinaryPrimitives.ReadInt16BigEndian(ReadExact(2));

    public override ushort ReadUInt16() => BinaryPrimitives.ReadUInt16BigEndian(ReadExact(2));

    public override int ReadInt32() => BinaryPrimitives.ReadInt32BigEndian(ReadExact(4));

    public override uint ReadUInt32() => BinaryPrimitives.ReadUInt32BigEndian(ReadExact(4));

    public override long ReadInt64() => BinaryPrimitives.ReadInt64BigEndian(ReadExact(8));

    public override ulong ReadUInt64() => BinaryPrimitives.ReadUInt64BigEndian(ReadExact(8));

    public override float ReadSingle() => BinaryPrimitives.ReadSingleBigEndian(ReadExact(4));

    public override double ReadDouble() => BinaryPrimitives.ReadDoubleBigEndian(ReadExact(8));

    private byte[] ReadExact(int count)
    {
        var bytes = ReadBytes(count);
        return bytes.Length == count ? bytes : throw new EndOfStreamException();
    }
}

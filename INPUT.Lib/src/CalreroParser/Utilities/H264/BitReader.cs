/*
 * Reads a byte span as a bit stream, most significant bit of each byte first, keeping a bit
 * Position so callers such as the HRD decoder can read fixed-width fields and Exp-Golomb codes one
 * after another.
 */
using CommunityToolkit.HighPerformance.Helpers;

namespace INPUT.Lib.CalreroParser.Utilities.H264;

ref struct BitReader(ReadOnlySpan<byte> bytes, uint startBit = 0)
{
    public ReadOnlySpan<byte> Bytes { get; } = bytes;
    public uint Position { get; private set; } = startBit;

    public readonly uint Length => (uint) Bytes.Length * 8;
    public readonly uint Remaining => Length - Position;

    public uint Next(uint bits = 1)
    {
        var v = 0u;
        for (uint i = 0; i < bits; i++)
        {
            v <<= 1;
            v |= Peek();
            Position++;
        }

        return v;
    }

    public readonly uint Peek(uint bits = 1)
    {
        var v = 0u;
        for (uint i = Position; i < Position + bits; i++)
        {
            // Bit i sits in byte i/8 at bit index 7 - i%8, counted from the least significant end,
            // so Position 0 is the top bit of byte 0.
            byte byteIdx = (byte) (8 - i % 8 - 1);
            v <<= 1;
            v |= BitHelper.ExtractRange(Bytes[(int) (i / 8)], byteIdx, 1);
        }

        return v;
    }

    public void Skip(uint bits = 1) =>
        Position += bits;

    // unsigned Exp-Golomb encode (ue(v))
    public int UnsignedEncode()
    {
        var leadingZeroBits = 0;
        // The zeros before the first 1 give the suffix width; e.g. bits 00101 give 2 zeros,
        // codeNum 4|1 = 5, and a result of 4.
        while (Next() == 0)
            leadingZeroBits++;

        uint codeNum = 1u << leadingZeroBits;
        for (var i = leadingZeroBits - 1; i >= 0; i--)
            codeNum |= Next() << i;

        return (int) codeNum - 1;
    }

    // signed Exp-Golomb encode (se(v))
    public int SignedEncode()
    {
        int ueVal = UnsignedEncode();
        var seVal = (int) Math.Ceiling(ueVal / 2d);
        // Maps 1,2,3,4 to 1,-1,2,-2, so odd codes become positive and even codes negative.
        if (ueVal % 2 == 0)
            seVal = -seVal;

        return seVal;
    }
}

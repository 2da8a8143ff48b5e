using System.Buffers;
using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

public partial class Av3Descrambler : IAv3Descrambler
{
    /// <summary>
    /// Frames too short to hold the key are left unchanged. A key frame needs 690 bytes, so both
    /// the key at 511 and the last region at 672..687 fit. Other frames need 40 bytes, so the key
    /// at 30..37 fits.
    /// </summary>
    public void Descramble(Span<byte> buffer, ulong timestamp, bool isKeyFrame)
    {
        var length = buffer.Length;
        var codecKey =
            (isKeyFrame ? length >= 690 : length >= 40)
                ? BinaryPrimitives.ReadUInt64LittleEndian(buffer[(isKeyFrame ? 511 : 30)..])
                : null as ulong?;

        if (codecKey is null)
            return;

        var code = GetCodeKey((ulong)codecKey, timestamp);
        // The code's bytes are applied most significant first to each 4-byte block.
        var firstKeyCodeByte = (byte)(code >> 24);
        var secondKeyCodeByte = (byte)(code >> 16);
        var thirdKeyCodeByte = (byte)(code >> 8);
        var fourthKeyCodeByte = (byte)code;

        void Xor(Span<byte> key)
        {
            // Only whole 4-byte blocks are touched. Both the 16-byte and 20-byte regions divide
            // evenly, giving 4 and 5 blocks.
            for (var i = 0; i < key.Length / 4; ++i)
            {
                var block = key.Slice(i * 4, 4);
                block[0] ^= firstKeyCodeByte;
                block[1] ^= secondKeyCodeByte;
                block[2] ^= thirdKeyCodeByte;
                block[3] ^= fourthKeyCodeByte;
            }
        }

        if (isKeyFrame)
        {
            Xor(buffer.Slice(48, 16));
            Xor(buffer.Slice(256, 16));
            Xor(buffer.Slice(448, 16));
            Xor(buffer.Slice(672, 16));
            return;
        }

        Xor(buffer.Slice(9, 20));
    }

    public static uint GetCodeKey(ulong frameKey, ulong timestamp)
    {
        var frameHash = Hash(frameKey);
        // The low 32 bits of the timestamp are copied into both halves before hashing. The upper
        // 32 bits have no effect.
        var lowTimestampHash =
            Hash((timestamp & 0xFFFFFFFF) | ((timestamp & 0xFFFFFFFF) << 32));

        // Both hashes get the same byte reordering before the XOR.
        return
            // low timestamp
            (((lowTimestampHash * 0x100) & 0xFF000000)
             | ((lowTimestampHash >> 16) & 0xFF00)
             | ((lowTimestampHash >> 8) & 0xFF)
             | ((lowTimestampHash & 0xFF) << 16))
            // frame key
            ^ (((frameHash << 8) & 0xFF000000)
               | ((frameHash >> 16) & 0xFF00)
               | ((frameHash >> 8) & 0xFF)
               | ((frameHash & 0xFF) << 16));
    }

    /// <summary>
    /// The key hash. Its algorithm (and the table <see cref="Get"/> reads) is not part of the source.
    /// </summary>
    private static uint Hash(ulong value)
        => throw new NotSupportedException("The AV3 key hash is not part of the source.");

    internal static ushort Get(int index) =>
        index switch
        {
            0 => 0x49,
            1 => 0x54,
            2 => 0x53,
            3 => 0x6E,
            4 => 0x6F,
            5 => 0x69,
            6 => 0x74,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };
}

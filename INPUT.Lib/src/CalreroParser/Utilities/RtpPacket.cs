using System.Buffers.Binary;

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>The fixed header of an RTP packet (RFC 3550, section 5.1).</summary>
public readonly record struct RtpPacket
{
    public RtpPacket(ReadOnlySpan<byte> packet)
    {
        if (packet.Length < 12)
        {
            HeaderSize = -1;
            return;
        }

        Version = packet[0] >> 6;
        PayloadType = packet[1] & 0x7F;
        var headerSize = 12 + 4 * (packet[0] & 0x0F);

        // Extension bit: a 4-byte extension header whose second half counts the 32-bit words that follow.
        if ((packet[0] & 0x10) != 0)
        {
            headerSize = packet.Length >= headerSize + 4
                ? headerSize + 4 + 4 * BinaryPrimitives.ReadUInt16BigEndian(packet[(headerSize + 2)..])
                : -1;
        }

        HeaderSize = headerSize;
    }

    public int Version { get; }

    public int PayloadType { get; }

    public int HeaderSize { get; }
}

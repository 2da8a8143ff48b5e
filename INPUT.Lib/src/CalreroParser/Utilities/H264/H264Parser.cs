/*
 * Scans a byte range of a stream for three-byte 00 00 01 start codes and lazily yields a NalHeader
 * for each one, with its stream offset. Reads go in chunks of up to 4093 bytes into one pooled
 * buffer whose first three bytes hold the previous chunk's tail, so start codes split across chunk
 * boundaries are still found.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance.Buffers;
using CommunityToolkit.HighPerformance.Helpers;

namespace INPUT.Lib.CalreroParser.Utilities.H264;

public record H264Parser(Stream Stream, long Start, long End) : IEnumerable<NalHeader>
{
    /// <summary>
    ///     Creates a <see cref="H264Parser" /> instance for the entire
    ///     <paramref name="stream" />.
    /// </summary>
    public H264Parser(Stream stream)
        : this(stream, 0, stream.Length)
    {
    }

    IEnumerator IEnumerable.GetEnumerator() =>
        GetEnumerator();

    public IEnumerator<NalHeader> GetEnumerator()
    {
        using MemoryOwner<byte> ownerBuffer = MemoryOwner<byte>.Allocate(4096);

        Span<byte> bufferData = ownerBuffer.Span;
        Span<byte> magic = bufferData[..3];
        // The 0xFF placeholders keep the first chunk's carry bytes from forming a start code.
        magic.Fill(0xFF);

        long i = Start;
        Stream.Position = i;
        while (true)
        {
            int pos = Stream.Read(ownerBuffer.Span.Slice(3, (int) Math.Min(4093, End - Stream.Position)));
            if (pos <= 0)
                break;

            ReadOnlyMemory<byte> chunk = ownerBuffer.Memory[..(pos + 3)];

            try
            {
                int next = 0;
                while (next < pos)
                {
                    int index = chunk.Span[next..].IndexOf<byte>(0x01);
                    // A 0x01 in the last byte has no header byte after it yet, and the carried
                    // tail lets the next chunk find it.
                    if (index < 0 || index == chunk.Length - next - 1)
                        break;

                    index += next;
                    next = index + 1;

                    if (index < 2 ||            // skip where pos overflows/aliases into previous chunk
                        chunk.Span[index - 2] != 0x00 ||
                        chunk.Span[index - 1] != 0x00)
                        continue;

                    ReadOnlyMemory<byte> bytes = chunk.Slice(index - 2, 4);
                    // Chunk index k is stream offset i + k - 3, so Offset = i + index - 5 is the
                    // first 0x00; e.g. i=4096 and index=10 give 4101.
                    var reader = new NalHeader(bytes.Span) {Offset = index - 3 + i - 2};

                    if ((byte) reader.Type > 16 || // shouldn't be possible based on nal_unit_type definition
                        BitHelper.HasFlag(bytes.Span[^1], 7)) // undefined area of nal_unit_header_svc_extension()
                        // this is an undocumented area of the spec
                        continue;

                    yield return reader;
                }
            }
            finally
            {
                // This also runs when enumeration stops early, and it re-seeks so a consumer that
                // moved the stream during a yield does not disturb the scan.
                Stream.Position = i += pos;
                chunk[^3..].CopyTo(ownerBuffer.Memory[..3]);
            }
        }
    }
}

/*
 * Reads an XML block from a binary reader when it starts with "<?xm" in any case. It returns null
 * otherwise, or when parsing fails.
 */
using System.Xml;
using System.Xml.Linq;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Parsers.Carbon;

internal static class XmlMixins
{
    public static XDocument? ReadXml(this BinaryReader reader, long length)
    {
        // Note: We're peeking the first 4 bytes of the block.
        if (!string.Equals(new string(reader.ReadChars(4)), "<?xm", StringComparison.OrdinalIgnoreCase))
            return null;

        try
        {
            // Rewinds the four peeked bytes so the parse sees the whole declaration. On a mismatch
            // above, those bytes stay consumed.
            reader.BaseStream.Position -= 4;
            var available = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
            using var document = SpanOwner<byte>.Allocate((int)Math.Min(Math.Min(length, available), int.MaxValue));
            var xmlData = document.Span[..reader.Read(document.Span)];
            // The text is decoded as ASCII, and an XmlException from the parse yields null.
            return XDocument.Parse(System.Text.Encoding.ASCII.GetString(xmlData));
        }
        catch (XmlException)
        {
            return null;
        }
    }
}

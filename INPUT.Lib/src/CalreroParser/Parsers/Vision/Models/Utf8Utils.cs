/*
 * Extension helpers that move a BinaryReader past serialized values without keeping them. Strings
 * are skipped by their 7-bit encoded length prefix. Primitives are consumed by reading a value of
 * the matching kind and discarding it.
 */
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

internal static class Utf8Utils
{
    public static void SkipString(this BinaryReader reader)
    {
        // The prefix counts bytes, so the position moves by it directly; a zero or negative prefix
        // leaves the reader just after the prefix. Setting Position needs a seekable stream.
        int num = reader.Read7BitEncodedInt();
        if (num > 0) {
            reader.BaseStream.Position += num;
        }
    }

    public static void SkipPrimitive(this BinaryReader reader, VisionValueType primitiveType)
    {
        switch (primitiveType)
        {
            case VisionValueType.Boolean:
            case VisionValueType.Byte:
            case VisionValueType.SByte:
                reader.ReadBoolean();
                break;
            case VisionValueType.Char:
                reader.ReadChar();
                break;
            case VisionValueType.Int16:
            case VisionValueType.UInt16:
                reader.ReadInt16();
                break;
            case VisionValueType.Int32:
            case VisionValueType.UInt32:
                reader.ReadInt32();
                break;
            case VisionValueType.Int64:
            case VisionValueType.TimeSpan:
            case VisionValueType.DateTime:
            case VisionValueType.UInt64:
                reader.ReadInt64();
                break;
            case VisionValueType.Single:
                reader.ReadSingle();
                break;
            case VisionValueType.Double:
                reader.ReadDouble();
                break;
            // Decimal is stored as length-prefixed text, so it is skipped the same way as a
            // string.
            case VisionValueType.Decimal:
                reader.SkipString();
                break;
            // Strings must go through SkipString; passing String or any unlisted type throws.
            case VisionValueType.String:
            default:
                throw new InvalidOperationException();
        }
    }
}

using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.Vision.Models;

internal static class Utf8Utils
{
    public static void SkipString(this BinaryReader reader)
    {
        // A length of zero or less moves nothing, so the reader stays where it was.
        int num = reader.Read7BitEncodedInt();
        if (num > 0) {
            reader.BaseStream.Position += num;
        }
    }

    public static void SkipPrimitive(this BinaryReader reader, Primitive primitiveType)
    {
        // Each case advances by the size of the value type; Decimal is stored as a length-prefixed
        // string, so it is skipped as one.
        switch (primitiveType)
        {
            case Primitive.Boolean:
            case Primitive.Byte:
            case Primitive.SByte:
                reader.ReadBoolean();
                break;
            case Primitive.Char:
                reader.ReadChar();
                break;
            case Primitive.Int16:
            case Primitive.UInt16:
                reader.ReadInt16();
                break;
            case Primitive.Int32:
            case Primitive.UInt32:
                reader.ReadInt32();
                break;
            case Primitive.Int64:
            case Primitive.TimeSpan:
            case Primitive.DateTime:
            case Primitive.UInt64:
                reader.ReadInt64();
                break;
            case Primitive.Single:
                reader.ReadSingle();
                break;
            case Primitive.Double:
                reader.ReadDouble();
                break;
            case Primitive.Decimal:
                reader.SkipString();
                break;
            case Primitive.String:
            // String and unknown types have no fixed size here, so the caller must handle them
            // instead of skipping.
            default:
                throw new InvalidOperationException();
        }
    }
}

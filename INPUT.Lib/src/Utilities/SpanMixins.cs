/*
 * Turns bytes into hexadecimal text, two characters per byte with the high nibble first, so 0x3F
 * becomes "3F", or "3f" when lowercase is set.
 */
using System.Runtime.InteropServices;

namespace INPUT.Lib.Utilities;

public static class SpanMixins
{
    public static string ToHexString(this Span<byte> bytes, bool lowercase = false) => ToHexString((ReadOnlySpan<byte>)bytes, lowercase);
    public static string ToHexString(this ReadOnlySpan<byte> bytes, bool lowercase = false)
    {
        char firstHexChar = lowercase ? 'a' : 'A';
        static char GetHexValue(int nibble, char firstHexChar)
        {
            return (char)(nibble < 10 ? nibble + '0' : nibble - 10 + firstHexChar);
        }
        var output = new string('\0', bytes.Length * 2);
        // Writes the digits directly into the new string's memory, so no separate char buffer is
        // needed.
        var span = MemoryMarshal.AsMemory(output.AsMemory()).Span;
        for (int i = 0; i < bytes.Length; i++)
        {
            byte b = bytes[i];
            span[i * 2] = GetHexValue((b >> 4) & 0xF, firstHexChar);
            span[(i * 2) + 1] = GetHexValue(b & 0xF, firstHexChar);
        }
        return output;
    }
}

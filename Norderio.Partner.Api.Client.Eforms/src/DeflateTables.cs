using System;

/// <summary>
/// The tables and Huffman trees DeflateDecoder reads symbols with. DeflateDecoder serves only the decryptor of the
/// hidden resources (StreamDecryptor), which are not part of the source, so none is held: each member throws.
/// </summary>
internal static class DeflateTables
{
    public static int[] CodeLengthOrder => throw new NotSupportedException("the hidden string table is not part of the source");

    public static int[] DistanceBase => throw new NotSupportedException("the hidden string table is not part of the source");

    public static int[] DistanceExtraBits => throw new NotSupportedException("the hidden string table is not part of the source");

    public static ConstantProvider StaticTrees => throw new NotSupportedException("the hidden string table is not part of the source");

    public static void GetLengthBase(int symbol, out int length, out int extraBits) => throw new NotSupportedException("the hidden string table is not part of the source");

    public static ConstantProvider BuildTrees(IntPair[] literalCodes, IntPair[] distanceCodes) => throw new NotSupportedException("the hidden string table is not part of the source");

    public static IntPair[] CreateCodes(int[] lengths) => throw new NotSupportedException("the hidden string table is not part of the source");

    public static void AssignCodes(IntPair[] codes) => throw new NotSupportedException("the hidden string table is not part of the source");

    public static HuffmanNode BuildTree(IntPair[] codes) => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// The literal/length and distance trees of one compressed block; none is held.
/// </summary>
internal sealed class ConstantProvider
{
    public HuffmanNode LiteralTree => throw new NotSupportedException("the hidden string table is not part of the source");

    public HuffmanNode DistanceTree => throw new NotSupportedException("the hidden string table is not part of the source");
}

/// <summary>
/// A node of a Huffman tree; none is held.
/// </summary>
internal sealed class HuffmanNode
{
    public HuffmanNode? Zero => throw new NotSupportedException("the hidden string table is not part of the source");

    public HuffmanNode? One => throw new NotSupportedException("the hidden string table is not part of the source");

    public int Symbol => throw new NotSupportedException("the hidden string table is not part of the source");

    public bool IsLeaf => throw new NotSupportedException("the hidden string table is not part of the source");
}

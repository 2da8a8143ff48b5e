using System;

/// <summary>
/// The fixed DEFLATE tables and the Huffman trees that DeflateDecoder reads symbols with.
/// </summary>
internal static class DeflateTables
{
    public static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    public static readonly int[] DistanceBase =
    {
        1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
        1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
    };

    public static readonly int[] DistanceExtraBits =
    {
        0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
    };

    private static readonly int[] LengthBase =
    {
        3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
    };

    private static readonly int[] LengthExtraBits =
    {
        0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0
    };

    public static readonly ConstantProvider StaticTrees = CreateStaticTrees();

    public static void GetLengthBase(int symbol, out int length, out int extraBits)
    {
        length = LengthBase[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }

    public static ConstantProvider BuildTrees(IntPair[] literalCodes, IntPair[] distanceCodes)
    {
        return new ConstantProvider(BuildTree(literalCodes), BuildTree(distanceCodes));
    }

    public static IntPair[] CreateCodes(int[] lengths)
    {
        var codes = new IntPair[lengths.Length];
        for (var i = 0; i < lengths.Length; i++)
        {
            codes[i].High = lengths[i];
        }

        AssignCodes(codes);
        return codes;
    }

    /// <summary>
    /// Gives each entry with a non-zero length its canonical code (RFC 1951, 3.2.2).
    /// </summary>
    public static void AssignCodes(IntPair[] codes)
    {
        var lengthCounts = new int[16];
        foreach (var entry in codes)
        {
            lengthCounts[entry.High]++;
        }

        lengthCounts[0] = 0;
        var nextCode = new int[16];
        var code = 0;
        for (var bits = 1; bits < 16; bits++)
        {
            code = (code + lengthCounts[bits - 1]) << 1;
            nextCode[bits] = code;
        }

        for (var i = 0; i < codes.Length; i++)
        {
            if (codes[i].High != 0)
            {
                codes[i].First = nextCode[codes[i].High]++;
            }
        }
    }

    public static HuffmanNode BuildTree(IntPair[] codes)
    {
        var root = new HuffmanNode();
        for (var symbol = 0; symbol < codes.Length; symbol++)
        {
            var length = codes[symbol].High;
            if (length == 0)
                continue;

            var node = root;
            for (var bit = length - 1; bit >= 0; bit--)
            {
                if (((codes[symbol].First >> bit) & 1) != 0)
                    node = node.One ??= new HuffmanNode();
                else
                    node = node.Zero ??= new HuffmanNode();
            }

            node.Symbol = symbol;
            node.IsLeaf = true;
        }

        return root;
    }

    private static ConstantProvider CreateStaticTrees()
    {
        var literalLengths = new int[288];
        for (var i = 0; i < 288; i++)
        {
            literalLengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }

        var distanceLengths = new int[30];
        Array.Fill(distanceLengths, 5);
        return new ConstantProvider(BuildTree(CreateCodes(literalLengths)), BuildTree(CreateCodes(distanceLengths)));
    }
}

/// <summary>
/// The literal/length and distance trees of one compressed block.
/// </summary>
internal sealed class ConstantProvider
{
    public ConstantProvider(HuffmanNode literalTree, HuffmanNode distanceTree)
    {
        LiteralTree = literalTree;
        DistanceTree = distanceTree;
    }

    public HuffmanNode LiteralTree { get; }

    public HuffmanNode DistanceTree { get; }
}

/// <summary>
/// A node of a Huffman tree: a leaf holds a symbol, an inner node its two branches.
/// </summary>
internal sealed class HuffmanNode
{
    public HuffmanNode? Zero;
    public HuffmanNode? One;
    public int Symbol;
    public bool IsLeaf;
}

/// <summary>
/// A Huffman code entry for DeflateDecoder: First holds the code, High its bit length.
/// </summary>
internal struct IntPair
{
    public int First;
    public int High;
}

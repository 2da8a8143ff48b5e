/// <summary>
/// A code entry DeflateDecoder fills with code lengths for DeflateTables, which holds no tables.
/// </summary>
internal struct IntPair
{
    public int High;
}

namespace INPUT.Lib.CalreroParser.Utilities;

/// <summary>Reads consecutive pieces of a byte span.</summary>
public ref struct SpanReader(ReadOnlySpan<byte> data)
{
    private readonly ReadOnlySpan<byte> _Data = data;

    public int Position { get; private set; }

    /// <summary>Returns the next <paramref name="count"/> bytes and moves past them.</summary>
    public ReadOnlySpan<byte> Read(int count)
    {
        var slice = _Data.Slice(Position, count);
        Position += count;
        return slice;
    }
}

namespace INPUT.Lib.NodeData;

/// <summary>
///     Token wrapping a <see cref="ContentType" />.
/// </summary>
public readonly record struct ContentTypeToken(ContentType Type)
{
    /// <summary>
    ///     Wraps a <see cref="ContentType" /> value in a <see cref="ContentTypeToken" />.
    /// </summary>
    public static implicit operator ContentTypeToken(ContentType type) => new(type);
}

namespace INPUT.Collections;

/// <summary>
/// A plain list filled once from a sequence; it raises no change notifications.
/// </summary>
public class NoNotifyList<T> : List<T>
{
    public NoNotifyList(IEnumerable<T> items)
        : base(items)
    {
    }
}

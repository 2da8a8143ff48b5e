namespace INPUT.Views.Tabs.Tools;

/// <summary>
/// Represents a single undo point holding the undone item, its type and the time it was recorded.
/// </summary>
/// <param name="UndoItem">The item that can be undone.</param>
/// <param name="UndoItemType">The type of the undo item.</param>
public record MultipleUndoPointEx(object UndoItem, UndoItemType UndoItemType)
{
    /// <summary>
    /// Gets the UTC time at which the undo point was created.
    /// </summary>
    public System.DateTimeOffset TimeStamp { get; init; } = System.DateTimeOffset.UtcNow;
}

namespace INPUT.ViewModels.Settings;

/// <summary>
/// A property of a node whose value changed, with the value before and after.
/// </summary>
public sealed record ChangedProperty(string PropertyName, object? OldValue, object? UpdatedValue);

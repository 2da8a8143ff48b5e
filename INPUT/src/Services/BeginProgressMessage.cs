using INPUT.ViewModels;

namespace INPUT.Services;

/// <summary>
/// Represents a message requesting that processing begin for a specific progress item.
/// </summary>
/// <param name="Item">The <see cref="ProgressItem"/> for which to begin processing.</param>
public record BeginProgressMessage(ProgressItem Item);

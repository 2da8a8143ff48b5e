using INPUT.Views.Tabs;

namespace INPUT.Messages;

/// <summary>
/// Signals that a metadata window is closing.
/// </summary>
/// <param name="IsRedocking">A value indicating whether the window is redocking into the main window.</param>
/// <param name="SelectedFlyout">The selected flyout that was open.</param>
internal record MetadataWindowIsClosingMessage(bool IsRedocking, OpenedFlyout SelectedFlyout);

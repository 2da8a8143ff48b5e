namespace INPUT.Messages;

/// <summary>
/// Asks the main window to go back to its home view.
/// </summary>
public record NavigateHomeMessage;

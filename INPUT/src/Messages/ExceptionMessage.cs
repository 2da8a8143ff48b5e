namespace INPUT.Messages;

/// <summary>
/// Hands an exception that a background step caught to whoever reports errors.
/// </summary>
public record ExceptionMessage(Exception Exception);

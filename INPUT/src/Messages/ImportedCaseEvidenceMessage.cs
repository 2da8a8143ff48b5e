namespace INPUT.Messages;

/// <summary>
/// Tells listeners that evidence from a partner case was imported into the project.
/// </summary>
public record ImportedCaseEvidenceMessage;

/*
 * Ranks message severity, with values rising from None to Error.
 */
namespace INPUT.Projects;

public enum MessageSeverity
{
    None,
    Info,
    Warning,
    Error,
}

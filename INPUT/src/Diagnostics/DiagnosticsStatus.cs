/*
 * States a diagnostic's Status can hold: None, Pending, Running, Success or Failure.
 */
namespace INPUT.Diagnostics;

public enum DiagnosticsStatus
{
    None,
    Pending,
    Running,
    Success,
    Failure
}

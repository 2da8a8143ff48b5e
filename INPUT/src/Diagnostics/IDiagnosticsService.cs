/*
 * Contract that runs the diagnostics asynchronously and returns the outcome as a string.
 */
using System.Threading.Tasks;

namespace INPUT.Diagnostics;

public interface IDiagnosticsService
{
    Task<string> RunDiagnosticsAsync();
}

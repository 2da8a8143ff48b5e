/*
 * Contract for running external executables asynchronously and for starting processes without
 * awaiting them.
 */
using System.Diagnostics;

namespace INPUT.Lib.Services;

public interface IProcessManager
{
    /// <summary>
    /// Returns output as a string; the overload below passes output to a handler and returns an
    /// int.
    /// </summary>
    Task<string> RunProcessAsync(string executablePath, string arguments, CancellationToken token, ProcessStartInfo? startInfo = null);

    Task<int> RunProcessAsync(string executablePath, string arguments, Action<string> outputHandler, CancellationToken token, ProcessStartInfo? startInfo = null);

    void StartProcess(string filePath);

    void StartProcess(ProcessStartInfo startInfo);
}

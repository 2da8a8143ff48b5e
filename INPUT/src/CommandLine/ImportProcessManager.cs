using System.Diagnostics;

namespace INPUT.CommandLine;

/// <summary>
/// Finds another running instance of this program, the one that imports are forwarded to.
/// </summary>
public class ImportProcessManager : IImportProcessManager
{
    public Process ExistingProcess { get; } = FindExistingProcess();

    private static Process FindExistingProcess()
    {
        using var current = Process.GetCurrentProcess();
        return Process.GetProcessesByName(current.ProcessName).FirstOrDefault(x => x.Id != current.Id);
    }
}

/*
 * Contract that exposes an existing Process object through ExistingProcess.
 */
using System.Diagnostics;

namespace INPUT.CommandLine;

public interface IImportProcessManager
{
    Process ExistingProcess { get; }
}

/*
 * Defines the shared shape of a diagnostic: a name, an asynchronous Run that writes to an indented
 * log, and a settable status.
 */
using System.Threading.Tasks;

namespace INPUT.Diagnostics;

public abstract class BaseDiagnostic : IDiagnostic
{
    public abstract string Name { get; }
    
    public abstract Task Run(IndentedStringBuilder logMessage);

    public DiagnosticsStatus Status { get; set; }
}

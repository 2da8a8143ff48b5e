/*
 * A named diagnostic with a settable status whose Run writes into an indented log builder.
 */
using System.Threading.Tasks;

namespace INPUT.Diagnostics;

public interface IDiagnostic
{
    string Name { get; }
    DiagnosticsStatus Status { get; set; }
    Task Run(IndentedStringBuilder logMessage);
}

using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace INPUT.Diagnostics;

/// <summary>
/// Runs each diagnostic in turn into one indented log and returns its text.
/// </summary>
public class DiagnosticsService(ILogger<DiagnosticsService> logger) : IDiagnosticsService
{
    /// <summary>
    /// A fixed list, run in this order on every call.
    /// </summary>
    private readonly IReadOnlyList<IDiagnostic> _Diagnostics = [new CollectSystemInformationDiagnostic(), new RemovableDrivesDiagnostics()];

    public async Task<string> RunDiagnosticsAsync()
    {
        var log = new IndentedStringBuilder();
        // Every diagnostic is marked Pending before any runs, so none keeps a status from an
        // earlier run.
        foreach (var diagnostic in _Diagnostics)
            diagnostic.Status = DiagnosticsStatus.Pending;

        foreach (var diagnostic in _Diagnostics)
        {
            log.AppendLine(diagnostic.Name);
            using (log.Indent())
            {
                diagnostic.Status = DiagnosticsStatus.Running;
                try
                {
                    await diagnostic.Run(log).ConfigureAwait(false);
                    // A diagnostic that set its own status during Run keeps it. Only one still
                    // Running becomes Success.
                    if (diagnostic.Status == DiagnosticsStatus.Running)
                        diagnostic.Status = DiagnosticsStatus.Success;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Diagnostic {Name} failed", diagnostic.Name);
                    // The exception text goes into the returned report as well as the logger, and
                    // the loop moves on to the next diagnostic.
                    log.AppendLines(ex.ToString());
                    diagnostic.Status = DiagnosticsStatus.Failure;
                }
            }
        }

        return log.ToString();
    }
}

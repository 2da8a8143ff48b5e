/*
 * Writes the operating system version into the diagnostic log; Run does no asynchronous work and
 * returns an already completed task.
 */
using System;
using System.Threading.Tasks;

namespace INPUT.Diagnostics;

public class CollectSystemInformationDiagnostic : BaseDiagnostic
{
    public override Task Run(IndentedStringBuilder logMessage)
    {
        logMessage.AppendLine($"OS Information: {Environment.OSVersion}");

        return Task.CompletedTask;
    }

    public override string Name { get; } = "System Information";
}

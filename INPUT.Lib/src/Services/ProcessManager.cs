using System.Diagnostics;
using INPUT.Lib.Models;

namespace INPUT.Lib.Services;

/// <summary>
/// Runs external programs (ffmpeg and the other tools). Each started process is put in one job
/// object where the system allows it, so it ends with this process.
/// </summary>
public class ProcessManager : IProcessManager
{
    private static readonly Lazy<Job> _Job = new(() => new Job());

    public async Task<string> RunProcessAsync(string executablePath, string arguments, CancellationToken token, ProcessStartInfo? startInfo = null)
    {
        var output = new System.Text.StringBuilder();
        await RunProcessAsync(executablePath, arguments, line =>
        {
            lock (output)
            {
                output.AppendLine(line);
            }
        }, token, startInfo).ConfigureAwait(false);
        return output.ToString();
    }

    public async Task<int> RunProcessAsync(string executablePath, string arguments, Action<string> outputHandler, CancellationToken token, ProcessStartInfo? startInfo = null)
    {
        startInfo ??= new ProcessStartInfo { UseShellExecute = false, CreateNoWindow = true };
        startInfo.FileName = executablePath;
        startInfo.Arguments = arguments;
        startInfo.UseShellExecute = false;
        startInfo.RedirectStandardOutput = true;
        startInfo.RedirectStandardError = true;

        using var process = new Process { StartInfo = startInfo, EnableRaisingEvents = true };
        process.OutputDataReceived += (_, e) => { if (e.Data is not null) outputHandler(e.Data); };
        process.ErrorDataReceived += (_, e) => { if (e.Data is not null) outputHandler(e.Data); };
        process.Start();
        AssignToJob(process);
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        try
        {
            await process.WaitForExitAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            if (!process.HasExited)
            {
                process.Kill(true);
            }
            throw;
        }

        // The parameterless wait lets the redirected output finish before the exit code is read.
        process.WaitForExit();
        return process.ExitCode;
    }

    public void StartProcess(string filePath) => StartProcess(new ProcessStartInfo(filePath) { UseShellExecute = true });

    public void StartProcess(ProcessStartInfo startInfo)
    {
        using var process = Process.Start(startInfo);
    }

    private static void AssignToJob(Process process)
    {
        if (Job.CanAssignProcessToJobObject(process))
        {
            _Job.Value.AssignProcessToJobObject(process);
        }
    }
}

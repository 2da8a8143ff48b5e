/*
 * Contract for a disposable server that listens under a cancellation token and sends startup
 * imports to a given process.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.CommandLine;

public interface IFileImportServer : IDisposable
{
    Task Listen(CancellationToken token);

    void SendImports(Process process, StartupImports imports);
}

/*
 * Passes startup import requests to another running process over a named pipe whose name comes
 * from that process. SendImports is the client side: it connects within two seconds, writes one
 * line of "Import:" followed by JSON holding file paths and case and evidence ids, and reports any
 * failure to standard error. ExecuteAsync is the hosted server loop: for each connection it reads
 * lines, skips those without the prefix, deserializes the rest and hands them to the file
 * importer. Cancellation ends the loop quietly, while other errors are logged and the next
 * connection is awaited.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text.Json;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace INPUT.CommandLine;

public partial class FileImportServer : BackgroundService
{
	private record ImportData(
		IReadOnlyList<string> Files,
		IReadOnlyList<Guid> Cases,
		IReadOnlyList<Guid> Evidence)
	{
		public const string Prefix = "Import:";
	}

	private IFileImporter _fileImporter;
	private ILogger<FileImportServer> _logger;

	public FileImportServer(IFileImporter fileImporter, ILogger<FileImportServer> logger)
	{
		_fileImporter = fileImporter;
		_logger = logger;
	}

	public static void SendImports(Process process, StartupImports imports)
	{
		try
		{
			using var pipe = new NamedPipeClientStream(
				".",
				PipeName(process),
				PipeDirection.InOut,
				PipeOptions.Asynchronous);
			// Connect throws if no server answers within two seconds, and the catch below only
			// prints the exception.
			pipe.Connect((int) TimeSpan.FromSeconds(2).TotalMilliseconds);
			using var streamWriter = new StreamWriter(pipe);
			// Files travel as full path strings, and the server turns them back into file system
			// entries.
			var str = JsonSerializer.Serialize(new ImportData(
				[..imports.Files.Select(x => x.FullName)],
				imports.Cases,
				imports.Evidence));
			streamWriter.WriteLine("Import:" + str);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
		}
	}

	protected override async Task ExecuteAsync(CancellationToken stoppingToken)
	{
		try
		{
			while (!stoppingToken.IsCancellationRequested)
			{
				// One server instance means one client at a time, and each iteration disposes its
				// pipe before opening a new one.
				using var pipe = new NamedPipeServerStream(
					PipeName(Process.GetCurrentProcess()),
					PipeDirection.InOut,
					1,
					PipeTransmissionMode.Message,
					PipeOptions.Asynchronous);
				try
				{
					await pipe.WaitForConnectionAsync(stoppingToken)
						.ConfigureAwait(false);
					using var reader = new StreamReader(pipe);
					while (await reader.ReadLineAsync(stoppingToken).ConfigureAwait(false) is { } line)
					{
						if (string.IsNullOrWhiteSpace(line))
						{
							// A blank line ends this connection, so the outer loop opens a fresh
							// pipe.
							break;
						}
						if (!line.StartsWith("Import:", StringComparison.InvariantCultureIgnoreCase))
						{
							continue;
						}
						// The prefix check ignores case, and line[7..] drops the seven characters
						// of "Import:".
						var import = JsonSerializer.Deserialize<ImportData>(line[7..]);
						if (import == null)
						{
							continue;
						}
						await _fileImporter.Import(new StartupImports
						{
							Files = [..import.Files.Select(x => PathHelper.TryGetInfo(x, out var info) ? info : null).OfType<FileSystemInfo>()],
							Cases = import.Cases,
							Evidence = import.Evidence
						}).ConfigureAwait(false);
					}
				}
				catch (OperationCanceledException)
				{
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Failed to process file import command");
				}
			}
		}
		catch (OperationCanceledException)
		{
		}
	}
}

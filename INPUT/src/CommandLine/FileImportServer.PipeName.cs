using System.Diagnostics;

namespace INPUT.CommandLine;

public partial class FileImportServer
{
	/// <summary>
	/// The pipe a running instance listens on, named after its process id so that a later launch can
	/// reach the instance it found.
	/// </summary>
	private static string PipeName(Process process) => $"INPUT.FileImport.{process.Id}";
}

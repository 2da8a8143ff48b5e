namespace INPUT.Lib.Execution.Steps;

internal static partial class Log
{
	/// <summary>
	/// File not found.
	/// </summary>
	[global::Microsoft.Extensions.Logging.LoggerMessage(
		EventId = 101101,
		Level = global::Microsoft.Extensions.Logging.LogLevel.Error,
		Message = "File not found: {path}")]
	public static partial void ErrorFileNotFound(
		this global::Microsoft.Extensions.Logging.ILogger logger,
		string path);
}

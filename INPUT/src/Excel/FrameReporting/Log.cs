/*
 * Defines a source-generated error log entry, event 901, for a failed analysis-file write.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Excel.FrameReporting;

public static partial class Log
{
    [LoggerMessage(EventId = 901, Level = LogLevel.Error, Message = "Failed to write analysis file.")]
    public static partial void ErrorWritingAnalysis(this ILogger logger, Exception ex);
}

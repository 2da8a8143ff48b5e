/*
 * Defines two debug-level ILogger extension methods with fixed event ids: one records that a
 * workflow is starting, the other records whether it completed successfully.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Execution
{
    public static partial class Log
    {
        [LoggerMessage(Level = LogLevel.Debug, Message = "Executing workflow", EventId = 101_001)]
        public static partial void ExecutingWorkflow(this ILogger logger);

        [LoggerMessage(Level = LogLevel.Debug, Message = "Workflow execution completed with success flag: {IsSuccess}", EventId = 101_002)]
        public static partial void WorkflowCompleted(this ILogger logger, bool isSuccess);
    }
}

/*
 * Declares source-generated ILogger extension methods. Each LoggerMessage attribute fixes the
 * level, event ID and message template, and the template's placeholders are filled from the
 * parameters of the same name.
 */
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Arguments
{
    internal static partial class Log
    {
        /// <summary>
        /// Logs at Information level with both the target file and the full script text.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Information, EventId = 100501, Message = "Writing script to {file}: {script}")]
        public static partial void InfoWroteFilterScript(this ILogger logger, string file, string script);

        // ProcessFileNameHelper
        [LoggerMessage(Level = LogLevel.Error, EventId = 100502, Message = "No matching {searchToken} for ProcessOutputFileName.")]
        public static partial void ErrorNoMatchingOutputNameToken(this ILogger logger, string searchToken);
    }
}

/*
 * Source-generated log methods. One logs an exception thrown while an item goes through the
 * pipeline. The other warns when a file's conversion is refused because a stream uses an
 * unsupported video codec.
 */
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.FileList;
internal static partial class Log {
    [LoggerMessage(Level = LogLevel.Error, EventId = 100101, Message = "Error processing item on pipeline {item}")]
    public static partial void ErrorProcessingItem(this ILogger logger, Exception exception, object item);

    [LoggerMessage(Level = LogLevel.Warning, EventId = 100102, Message = "Refusing conversion: file {FilePath} uses unsupported video codec {Codec} in stream {StreamIndex}")]
    public static partial void RefusingUnsupportedCodec(this ILogger logger, string filePath, string codec, int streamIndex);
}

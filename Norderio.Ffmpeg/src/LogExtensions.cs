/*
 * Translates native log levels into logging-framework levels for the native log callback.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Norderio.Ffmpeg;

[ExcludeFromCodeCoverage]
internal static class LogExtensions
{
   /// <summary>
   /// Verbose shares Debug, Fatal and Panic share Critical, and any value not listed maps to None.
   /// </summary>
   public static LogLevel ToLogLevel(this NativeLogLevel level) => level switch
   {
      NativeLogLevel.Trace => LogLevel.Trace,
      NativeLogLevel.Debug or NativeLogLevel.Verbose => LogLevel.Debug,
      NativeLogLevel.Information => LogLevel.Information,
      NativeLogLevel.Warning => LogLevel.Warning,
      NativeLogLevel.Error => LogLevel.Error,
      NativeLogLevel.Fatal or NativeLogLevel.Panic => LogLevel.Critical,
      _ => LogLevel.None
   };
}

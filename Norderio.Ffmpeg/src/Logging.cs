using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Norderio.Ffmpeg;

public static unsafe partial class Logging
{
   /// <summary>
   /// The signature matches the native log callback: context, level, format string and a va_list
   /// pointer.
   /// </summary>
   private static delegate* unmanaged[Cdecl]<void*, int, sbyte*, void**, void> _LogCallback;

   // Native methods.

   [LibraryImport("avutil")]
   private static partial int av_log_get_level();

   [LibraryImport("avutil")]
   private static partial void av_log_set_level(int level);

   [LibraryImport("avutil")]
   private static partial void av_log_set_callback([NativeTypeName("void (*)(void *, int, const char *, struct __va_list_tag *)")] delegate* unmanaged[Cdecl]<void*, int, sbyte*, void**, void> callback);

   /// <summary>
   /// Expands the format and va_list into one line, writing at most line_size bytes, NUL included.
   /// </summary>
   [LibraryImport("avutil")]
   private static partial int av_log_format_line2(void* ptr, int level, [NativeTypeName("const char *")] sbyte* fmt, [NativeTypeName("va_list")] void** vl, [NativeTypeName("char *")] sbyte* line, int line_size, int* print_prefix);

   // Private members.

   private static AsyncLocal<ILogger> Loggers { get; } = new();

   /// <summary>
   /// A buffer per thread, because native logging may call back on any thread at the same time.
   /// </summary>
   private static ThreadLocal<sbyte[]> Buffers { get; } = new();

   /// <summary>
   /// Null until first read, after which a no-op factory stands in.
   /// </summary>
   private static ILoggerFactory? _Factory;

   // Static members.

   /// <summary>
   /// Setting a factory routes the native log messages to its loggers.
   /// </summary>
   public static ILoggerFactory Factory
   {
      get => _Factory ??= NullLoggerFactory.Instance;
      set
      {
         _Factory = value;
         _LogCallback = &LogCallback;
         av_log_set_callback(_LogCallback);
      }
   }

   /// <summary>
   /// Formats one native message and hands it to the logger of the current flow, or to one from
   /// the factory; messages above the native log level are dropped, as the default callback does.
   /// </summary>
   [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
   private static void LogCallback(void* avcl, int level, sbyte* fmt, void** vl)
   {
      if (level > av_log_get_level())
         return;

      var logger = Loggers.Value ?? Factory.CreateLogger(typeof(Logging).FullName!);
      var logLevel = ((NativeLogLevel)level).ToLogLevel();

      if (!logger.IsEnabled(logLevel))
         return;

      var buffer = Buffers.Value ??= new sbyte[1024];
      var printPrefix = 1;

      fixed (sbyte* line = buffer)
      {
         av_log_format_line2(avcl, level, fmt, vl, line, buffer.Length, &printPrefix);
         logger.Log(logLevel, "{Message}", Marshal.PtrToStringUTF8((nint)line)?.TrimEnd());
      }
   }
}

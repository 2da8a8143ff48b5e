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

   public static ILoggerFactory Factory { get => _Factory ??= NullLoggerFactory.Instance; }
}

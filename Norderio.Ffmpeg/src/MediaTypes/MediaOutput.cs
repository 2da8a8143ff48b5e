/*
 * Bridges a .NET Stream to FFmpeg custom I/O by allocating an AVIOContext whose opaque pointer is
 * a GCHandle to this object. When native code reads, writes or seeks, the static callbacks run;
 * each finds the stream by looking that handle up in a shared static dictionary. A callback
 * returns the end-of-file error when the entry is gone or an IOException occurs. Disposal removes
 * the entry, so later callbacks report end-of-file; the stream itself is closed only on explicit
 * disposal without keepOpen.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.Diagnostics;
using Norderio.Ffmpeg.native.avformat;

namespace Norderio.Ffmpeg;

internal sealed class MediaOutput : IDisposable
{
  private const int AvErrorEof = -541478725;
  /// <summary>
  /// A whence value that asks for the stream size instead of a seek; SeekCallback checks for it.
  /// </summary>
  private const int AvSeekSize = 0x10000;

  /// <summary>
  /// Function pointers to the UnmanagedCallersOnly callbacks, taken once and handed to
  /// avio_alloc_context.
  /// </summary>
  private static readonly unsafe delegate* unmanaged[Cdecl]<void*, byte*, int, int> _ReadPacketPtr = &ReadPacketCallback;
  private static readonly unsafe delegate* unmanaged[Cdecl]<void*, byte*, int, int> _WritePacketPtr = &WritePacketCallback;
  private static readonly unsafe delegate* unmanaged[Cdecl]<void*, long, int, long> _SeekPtr = &SeekCallback;

  /// <summary>
  /// Static and concurrent because the static callbacks receive only the opaque pointer; the handle
  /// is the key back to the stream.
  /// </summary>
  private static ConcurrentDictionary<GCHandle, Stream> Streams { get; } = [];
  private bool Disposed { get; set; }

  public unsafe AVIOContext* Reference { get; }
  private GCHandle Handle { get; }
  private bool KeepOpen { get; }

  private void Dispose(bool disposing)
  {
    unsafe
    {
      if (Disposed)
      {
        return;
      }

      Disposed = true;

      Stream? stream = null;
      try
      {
        Streams.TryRemove(Handle, out stream);

        // On the finalizer path or with keepOpen, the entry is still removed but the stream is
        // left undisposed.
        if (!disposing || KeepOpen)
        {
          stream = null;
        }
      }
      finally
      {
        stream?.Dispose();
      }
    }
  }

  ~MediaOutput()
  {
    Dispose(false);
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// A custom I/O context over the stream; the handle kept in its opaque pointer leads back to
  /// this object, which the owning format context disposes.
  /// </summary>
  internal static unsafe AVIOContext* FromStream(Stream stream, bool keepOpen, bool forWriting = false)
    => new MediaOutput(stream, keepOpen, forWriting).Reference;

  public unsafe MediaOutput(Stream stream, bool keepOpen, bool forWriting)
  {
    // Writing demands a writable stream; reading places no such check.
    Guard.IsTrue(!forWriting || stream.CanWrite);

    KeepOpen = keepOpen;

    byte* buffer = null;

    buffer = (byte*)native.avutil.C.av_malloc(16384);

    // The handle's integer value serves as both the opaque pointer and the dictionary key.
    var handle = GCHandle.Alloc(this, GCHandleType.Pinned);
    Handle = handle;
    Streams[handle] = stream;

    // The write flag and write callback are set only when forWriting; seeking is offered only for
    // seekable streams.
    Reference = native.avformat.C.avio_alloc_context(buffer, 16384, forWriting ? 1 : 0, (void*)(nint)handle,
      _ReadPacketPtr,
      forWriting ? _WritePacketPtr : (delegate* unmanaged[Cdecl]<void*, byte*, int, int>)0,
      stream.CanSeek ? _SeekPtr : (delegate* unmanaged[Cdecl]<void*, long, int, long>)0);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
  private static unsafe int ReadPacketCallback(void* opaque, byte* targetBuffer, int targetBufferSize)
  {
    if (!Streams.TryGetValue((GCHandle)(nint)opaque, out var stream))
    {
      return AvErrorEof;
    }

    try
    {
      var target = new Span<byte>(targetBuffer, targetBufferSize);
      var bytesRead = stream.Read(target);

      // Zero bytes read means end of data for a non-seekable stream, or once the position has reached
      // the length; otherwise zero is returned as is.
      return bytesRead is 0 && (!stream.CanSeek || stream.Position >= stream.Length)
        ? AvErrorEof
        : bytesRead;
    }
    catch (IOException)
    {
      return AvErrorEof;
    }
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
  private static unsafe int WritePacketCallback(void* opaque, byte* sourceBuffer, int sourceBufferSize)
  {
    if (!Streams.TryGetValue((GCHandle)(nint)opaque, out var stream))
    {
      return AvErrorEof;
    }

    try
    {
      var source = new Span<byte>(sourceBuffer, sourceBufferSize);
      stream.Write(source);

      // Stream.Write either consumes the whole span or throws, so the full size is reported.
      return sourceBufferSize;
    }
    catch (IOException)
    {
      return AvErrorEof;
    }
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
  private static unsafe long SeekCallback(void* opaque, long offset, int whence)
  {
    if (!Streams.TryGetValue((GCHandle)(nint)opaque, out var stream))
    {
      return AvErrorEof;
    }

    try
    {
      // For AvSeekSize, Length is returned without moving; any other whence seeks to offset from
      // the beginning.
      return whence is AvSeekSize
        ? stream.Length
        : stream.Seek(offset, SeekOrigin.Begin);
    }
    catch (IOException)
    {
      return AvErrorEof;
    }
  }
}

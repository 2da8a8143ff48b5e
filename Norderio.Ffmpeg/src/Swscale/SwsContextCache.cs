/*
 * Keeps one native swscale context and reuses it across frames. With hands the current pointer to
 * sws_getCachedContext, stores the pointer it returns, and wraps that pointer in a SwsContextRef
 * for scaling. Source and destination sizes both come from the frame, so only the pixel format
 * changes. Dispose or the finalizer frees the context once.
 */
using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.native.swscale;
using Norderio.Ffmpeg.Util;
using AVPixelFormat = Norderio.Ffmpeg.native.avutil.AVPixelFormat;

namespace Norderio.Ffmpeg.Swscale;

public sealed unsafe class SwsContextCache : IDisposable
{
    #region Dispose

    ~SwsContextCache() => Dispose(false);

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool _Disposed;

    /// <summary>
    /// Null until With first runs.
    /// </summary>
    internal SwsContext* Native { get; private set; }

    /// <summary>
    /// The ref only borrows the pointer, and this cache still frees it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator SwsContextRef(SwsContextCache context) => new(context.Native);

    private void Dispose(bool disposing)
    {
        var wasDisposed = _Disposed;
        if (!wasDisposed)
        {
            // The flag is set before freeing, so a second Dispose call cannot free the context
            // twice.
            _Disposed = true;
            C.sws_freeContext(Native);
            Native = null;
        }
    }

    public SwsContextRef With(Frame frame, PixelFormat pixelFormat)
        => new(Native = C.sws_getCachedContext(Native, frame.Width, frame.Height,
            (AVPixelFormat)frame.PixelFormat.Normalize(),
            frame.Width, frame.Height, (AVPixelFormat)pixelFormat, 16, null, null, null));

    #endregion
}

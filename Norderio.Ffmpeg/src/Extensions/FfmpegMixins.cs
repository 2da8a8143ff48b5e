using System.Runtime.InteropServices;

namespace Norderio.Ffmpeg.Extensions;

public static class FfmpegMixins
{
    /// <summary>
    /// Passes a success code (zero or positive) through; a negative error code throws.
    /// </summary>
    public static int ThrowExceptionIfError(this int error)
    {
        if (error < 0)
            throw new InvalidOperationException($"FFmpeg error {error}: {error.GetErrorMessage()}");

        return error;
    }

    /// <summary>
    /// The native description of an error code (av_strerror).
    /// </summary>
    public static unsafe string GetErrorMessage(this int error)
    {
        var buffer = stackalloc sbyte[256];
        native.avutil.C.av_strerror(error, buffer, 256);
        return Marshal.PtrToStringUTF8((nint)buffer) ?? string.Empty;
    }
}

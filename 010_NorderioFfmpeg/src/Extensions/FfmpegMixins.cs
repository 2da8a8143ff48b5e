namespace Norderio.Ffmpeg.Extensions;

public static class FfmpegMixins
{
    /// <summary>
    /// Passes the code through unchanged and never throws, whatever the value.
    /// </summary>
    public static int ThrowExceptionIfError(this int error)
    {
        return error;
    }
}

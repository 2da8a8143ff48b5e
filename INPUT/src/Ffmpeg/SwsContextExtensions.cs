/*
 * Converts an FFmpeg frame to an 8-bit three-channel BGR Mat of the same size, using a swscale
 * context taken from the cache for BGR24 output.
 */
using Norderio.Ffmpeg.native;
using Norderio.Ffmpeg.Swscale;
using Norderio.Ffmpeg.Util;
using OpenCvSharp;

namespace INPUT.Ffmpeg;

public static class SwsContextExtensions
{
    public static Mat ToMat(this SwsContextCache swsContext, Norderio.Ffmpeg.Util.Frame frame)
    {
        var reference = swsContext.With(frame, Norderio.Ffmpeg.Util.PixelFormat.BGR24);
        return reference.ToMat(frame);
    }

    /// <summary>
    /// The caller owns the new Mat. All rows from 0 to Height are scaled into its buffer.
    /// </summary>
    public unsafe static Mat ToMat(this SwsContextRef swsContext, Norderio.Ffmpeg.Util.Frame frame)
    {
        var mat = new Mat(frame.Height, frame.Width, MatType.CV_8UC3);
        // For CV_8UC3 each element is one byte, so Step1(0) is the row stride in bytes.
        int[] outputStride = [(int)mat.Step1(0)];
        byte*[] output = [mat.DataPointer];
        Norderio.Ffmpeg.native.avutil.AVFrame* frameRef = frame.Native;
        byte*[] input = [frameRef->data.e0];
        int[] inputStride = [frameRef->linesize.e0];
        swsContext.Scale(input, inputStride, 0, frame.Height, output, outputStride);

        return mat;
    }
}

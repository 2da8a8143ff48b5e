/*
 * Converts FFmpeg frames into OpenCV Mats and WPF WriteableBitmaps with swscale. The pixel format
 * of the frame or bitmap chooses the swscale target format, and swscale writes straight into the
 * destination buffer.
 */
using Norderio.Ffmpeg.native;
using Norderio.Ffmpeg.Swscale;
using Norderio.Ffmpeg.Util;
using INPUT.Interfaces;
using OpenCvSharp;
using OpenCvSharp.Dnn;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Frame = Norderio.Ffmpeg.Util.Frame;
namespace INPUT.Ffmpeg;

internal static class FrameExtensions
{
    /// <summary>
    /// One SwsContextCache serves the whole sequence. Each Mat yielded is disposed when the
    /// enumeration moves on or ends, so a caller that wants to keep one must clone it first.
    /// </summary>
    public static IEnumerable<Mat> ToMat(this IEnumerable<Frame> frames)
    {
        using var swsContext = new SwsContextCache();
        foreach (var frame in frames)
        {
            using var mat = swsContext.ToMat(frame);
            yield return mat;
        }
    }

    public static WriteableBitmap ToWriteableBitmap(this Frame frame, INPUT.Interfaces.Dpi? dpi = null)
    {
        // Only BGR0 and BGRA frames get their own bitmap formats. Any other frame format becomes
        // Bgr24, and Formats then maps it back to swscale BGR24.
        var pixelFormat = frame.Format switch
        {
            (int)Norderio.Ffmpeg.Util.PixelFormat.BGR0 => PixelFormats.Bgr32,
            (int)Norderio.Ffmpeg.Util.PixelFormat.BGRA => PixelFormats.Bgra32,
            _ => PixelFormats.Bgr24,
        };
        dpi ??= Dpi.Current;

        var bitmap = new WriteableBitmap(frame.Width, frame.Height, dpi!.X, dpi.Y, pixelFormat, null);
        frame.ToWriteableBitmap(bitmap);
        return bitmap;
    }

    private static IReadOnlyDictionary<System.Windows.Media.PixelFormat, Norderio.Ffmpeg.Util.PixelFormat> Formats { get; } = new Dictionary<System.Windows.Media.PixelFormat, Norderio.Ffmpeg.Util.PixelFormat>()
    {
        [PixelFormats.Bgr24] = Norderio.Ffmpeg.Util.PixelFormat.BGR24,
        [PixelFormats.Bgr32] = Norderio.Ffmpeg.Util.PixelFormat.BGR0,
        [PixelFormats.Bgra32] = Norderio.Ffmpeg.Util.PixelFormat.BGRA,
    };

    /// <summary>
    /// An unsupported bitmap format throws before the bitmap is locked. Once it is locked, finally
    /// always marks the whole bitmap dirty and unlocks it, even when scaling throws.
    /// </summary>
    public unsafe static void ToWriteableBitmap(this Frame frame, WriteableBitmap bitmap)
    {
        if (!Formats.TryGetValue(bitmap.Format, out var format))
            throw new ArgumentException("Unsupported format.");

        bitmap.Lock();
        try
        {
            using var swsContext = new SwsContextCache();
            var scale = swsContext.With(frame, format);

            Norderio.Ffmpeg.native.avutil.AVFrame* backBuffer = frame.Native;
            // Only the first data plane and its line stride are passed in. The output is the
            // bitmap's single packed back buffer, and its stride can include padding.
            byte*[] input = [backBuffer->data.e0];
            int[] inputStride = [backBuffer->linesize.e0];
            byte*[] output = [(byte*)bitmap.BackBuffer];
            int[] outputStride = [bitmap.BackBufferStride];

            scale.Scale(input, inputStride, 0, frame.Height, output, outputStride);
        }
        finally
        {
            // update bitmap
            bitmap.AddDirtyRect(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            bitmap.Unlock();
        }
    }
}

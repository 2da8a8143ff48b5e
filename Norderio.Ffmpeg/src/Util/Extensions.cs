/*
 * Turns the wrapper's color-range, color-space, media-type, pixel-format and sample-format values
 * into readable names. Each one is cast to the matching native FFmpeg enum, passed to the native
 * name lookup, and the returned UTF-8 C string is read back. Each lookup has its own fallback text
 * for when no name comes back. Picture types are mapped in managed code and never reach native
 * code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.Util;

public static class Extensions
{
    public static unsafe string GetName(this ColorRange value)
    {
        // The fallback is used when the native lookup gives null or an empty string, and also for
        // Unspecified even if a name was returned.
        return Marshal.PtrToStringUTF8((nint)C.av_color_range_name((AVColorRange)value)) is {Length: >0} str && value is not ColorRange.Unspecified ? str : "Unknown Color Range";
    }

    public static unsafe string GetName(this ColorSpace value)
    {
        return Marshal.PtrToStringUTF8((nint)C.av_color_space_name((AVColorSpace)value)) is {Length: >0} str && value is not ColorSpace.Unspecified ? str : "Unknown Color Space";
    }

    public static unsafe string GetName(this MediaType mediaType)
    {
        // A null pointer becomes null in PtrToStringUTF8, which falls back to "Unknown". Unlike
        // the color lookups, an empty string is returned unchanged.
        return Marshal.PtrToStringUTF8((nint)C.av_get_media_type_string((AVMediaType)mediaType)) ?? "Unknown";
    }

    public static string GetDisplayString(this PictureType pictureType)
    {
        // Any value not listed, including a "none" value, yields an empty string rather than a
        // placeholder.
        return pictureType switch
        {
            PictureType.I => "I",
            PictureType.P => "P",
            PictureType.B => "B",
            PictureType.S => "S",
            PictureType.SI => "SI",
            PictureType.SP => "SP",
            PictureType.BI => "BI",
            _ => string.Empty
        };
    }

    public static unsafe string GetName(this PixelFormat pixelFormat)
    {
        // Falls back to an empty string, not "Unknown", so callers cannot tell an unnamed format
        // from a missing lookup.
        return Marshal.PtrToStringUTF8((nint)C.av_get_pix_fmt_name((AVPixelFormat)pixelFormat)) ?? string.Empty;
    }

    public static unsafe string GetName(this SampleFormat format)
    {
        return Marshal.PtrToStringUTF8((nint)C.av_get_sample_fmt_name((AVSampleFormat)format)) ?? "Unknown";
    }
}

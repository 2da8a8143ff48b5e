/*
 * Turns a size such as "640x360" or "640X360" into "640*360", and leaves null as null.
 */
using System;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

internal static class FfmpegSizeMixins
{
    public static string? AsFfmpegSize(this string? size)
        => size?.Replace('x', '*').Replace('X', '*');
}

/*
 * Tests whether a string is one of a fixed set of image file extensions, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Extensions;

public static class StringExtensions
{
    private static HashSet<string> ImageExtensions { get; } = new(StringComparer.InvariantCultureIgnoreCase)
    {
        ".bmp",
        ".jpg",
        ".tif",
        ".tiff",
        ".gif",
        ".png",
        ".heic",
        ".rw2"
    };

    public static bool IsImageExtension(this string str)
    {
        // The whole string must equal an entry, dot included, so a full path or "jpg" without the
        // dot returns false.
        return ImageExtensions.Contains(str);
    }
}

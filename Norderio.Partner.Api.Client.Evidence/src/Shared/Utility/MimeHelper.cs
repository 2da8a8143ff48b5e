using System;
using System.Collections.Generic;

namespace Norderio.Partner.Api.Client.Shared.Utility;

/// <summary>
/// Finds the MIME type of a file from its extension.
/// </summary>
public static class MimeHelper
{
    /// <summary>
    /// Keys are compared ignoring case, so ".JPG" and ".jpg" give the same type.
    /// </summary>
    private static readonly Dictionary<string, string> _Types = new(StringComparer.OrdinalIgnoreCase)
    {
        [".mp4"] = "video/mp4",
        [".m4v"] = "video/x-m4v",
        [".mov"] = "video/quicktime",
        [".avi"] = "video/x-msvideo",
        [".mkv"] = "video/x-matroska",
        [".wmv"] = "video/x-ms-wmv",
        [".mpg"] = "video/mpeg",
        [".mpeg"] = "video/mpeg",
        [".ts"] = "video/mp2t",
        [".webm"] = "video/webm",
        [".3gp"] = "video/3gpp",
        [".mp3"] = "audio/mpeg",
        [".wav"] = "audio/wav",
        [".m4a"] = "audio/mp4",
        [".jpg"] = "image/jpeg",
        [".jpeg"] = "image/jpeg",
        [".png"] = "image/png",
        [".gif"] = "image/gif",
        [".bmp"] = "image/bmp",
        [".tif"] = "image/tiff",
        [".tiff"] = "image/tiff",
        [".heic"] = "image/heic",
        [".pdf"] = "application/pdf",
        [".txt"] = "text/plain",
        [".csv"] = "text/csv",
        [".json"] = "application/json",
        [".xml"] = "application/xml",
        [".zip"] = "application/zip",
    };

    /// <summary>
    /// Returns the MIME type for an extension such as ".mp4"; unknown extensions give "application/octet-stream".
    /// </summary>
    public static string GetFromFileExtension(string extension)
    {
        // Null or empty input gets the generic binary type instead of throwing.
        if (string.IsNullOrEmpty(extension)) return "application/octet-stream";
        // Accepts extensions with or without the dot: "mp4" becomes ".mp4" before lookup.
        if (!extension.StartsWith('.')) extension = "." + extension;
        // Only a bare extension matches; a full file name such as "a.mp4" becomes ".a.mp4" and
        // gets the fallback.
        return _Types.TryGetValue(extension, out var type) ? type : "application/octet-stream";
    }
}

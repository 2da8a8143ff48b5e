/*
 * Contract exposing string settings for external tools; FFmpeg is the only one without a
 * Windows-only platform attribute.
 */
using System.Runtime.Versioning;

namespace INPUT.Lib.Settings;

public interface IExternalTools
{
    string FFmpeg { get; }

    /// <summary>
    /// SupportedOSPlatform makes the platform compatibility analyzer warn when these members are
    /// reached from code not guarded for Windows.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    string FFmpegArchived { get; }

    [SupportedOSPlatform("Windows")]
    string FFmpegX86 { get; }

    [SupportedOSPlatform("Windows")]
    string BmxTransWrap { get; }

    [SupportedOSPlatform("Windows")]
    string ImageAlignment { get; }

    [SupportedOSPlatform("Windows")]
    string MediaInfo { get; }

    [SupportedOSPlatform("Windows")]
    string GraphStudio { get; }

    [SupportedOSPlatform("Windows")]
    string Exif { get; }

    [SupportedOSPlatform("Windows")]
    string Hxd { get; }
}

/*
 * Media type flags for selection. All is 1|2|4|8 = 15. Each Description gives a one-letter code.
 */
using System.ComponentModel;

namespace Norderio.Ffmpeg;

[Flags]
public enum MediaTypes
{
    /// <summary>
    /// As an int, -1 has every bit set, so a bitwise test of Unknown against any member is nonzero.
    /// </summary>
    [Description("u")]
    Unknown = -1,
    [Description("v")]
    Video = 1,
    [Description("a")]
    Audio = 2,
    [Description("s")]
    Subtitle = 4,
    [Description("t")]
    Attachment = 8,
    [Description("x")]
    All = Video | Audio | Subtitle | Attachment,
}

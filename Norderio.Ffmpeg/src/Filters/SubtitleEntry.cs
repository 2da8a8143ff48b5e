/*
 * Holds one subtitle's text, display window and fade durations; Text, Start and End stay settable
 * after creation, while the fades are set only at initialization.
 */
using System.Runtime.Versioning;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Norderio.Ffmpeg.Filters;

public record struct SubtitleEntry
{
    public string Text { get; set; }
    
    public TimeSpan Start { get; set; }
    
    public TimeSpan End { get; set; }
    
    public TimeSpan FadeIn { get; init; }

    public TimeSpan FadeOut { get; init; }
}

/*
 * Describes an audio silence-detection filter named silencedetect, with noise, duration and mono
 * settings tagged by option name. Its static helper tracks, frame by frame, whether playback is
 * inside a silent run, using frame metadata keys.
 */
#nullable enable
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

/// <summary>
/// Represents silence detection filter of FFmpeg.
/// </summary>
public record SilenceDetectFilter : FilterSpecBase
{
    private readonly MediaTypes _inputs = MediaTypes.Audio;
    private readonly string _filter = @"silencedetect";
    private readonly double _noise = 0.001;
    private readonly TimeSpan _duration = TimeSpan.FromSeconds(2);
    private readonly bool _mono;

    /// <inheritdoc />
    public override MediaTypes Inputs => _inputs;
    
    /// <inheritdoc />
    public override string Filter => _filter;
    
    [FilterProperty("noise")]
    public double Noise
    {
        get => _noise;
        init => _noise = value;
    }
    
    [FilterProperty("duration")]
    public TimeSpan Duration
    {
        get => _duration;
        init => _duration = value;
    }
    
    [FilterProperty("mono")]
    public bool Mono
    {
        get => _mono;
        init => _mono = value;
    }

    /// <summary>
    /// Acts as one step of a state machine: the caller passes the returned value back as
    /// hasSilenceStarted for the next frame. For example, false with silence_start gives true, true
    /// with silence_end gives false, and any other frame keeps the current state.
    /// </summary>
    public static bool IsSilentFrame(in Frame frame, bool hasSilenceStarted)
    {
        if (!hasSilenceStarted 
            && frame.Metadata.ContainsKey("lavfi.silence_start"))
        {
            return true;
        }
        
        if (hasSilenceStarted
            && frame.Metadata.ContainsKey("lavfi.silence_end"))
        {
            return false;
        }

        return hasSilenceStarted;
    }
}

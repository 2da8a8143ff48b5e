/*
 * Audio display modes: spectrum or waveform.
 */
namespace INPUT.Views.Interrogate;

public enum AudioVisual
{
    Spectrum,
    Waveform,
}

/*
 * Observable waveform player state: position, duration, mode and selection bounds are read-only,
 * and progress indicator visibility can be set.
 */
using INPUT.Controls;
using System.ComponentModel;

namespace INPUT.Interfaces;

public interface IWaveformPlayer : INotifyPropertyChanged
{
    double Position { get; }
    double Duration { get; }
    PlayerMode Mode { get; }
    double SelectionBegin { get; }
    double SelectionEnd { get; }
    bool IsProgressIndicatorVisible { get; set; }
}

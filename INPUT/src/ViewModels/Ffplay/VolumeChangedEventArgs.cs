/*
 * Carries the new volume value raised with a volume change.
 */
namespace INPUT.ViewModels.Ffplay;

public class VolumeChangedEventArgs : EventArgs
{
    public double NewVolume { get; }

    public VolumeChangedEventArgs(double newVolume)
    {
        NewVolume = newVolume;
    }
}

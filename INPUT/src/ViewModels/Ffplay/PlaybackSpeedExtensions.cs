/*
 * Maps each PlaybackSpeed step to a rate multiplier. Any unlisted value falls back to normal
 * speed, 1.
 */
namespace INPUT.ViewModels.Ffplay;

public static class PlaybackSpeedExtensions
{
    public static double GetSpeedRatio(this PlaybackSpeed speed) => speed switch
    {
        PlaybackSpeed.Speed1 => 1.33,
        PlaybackSpeed.Speed2 => 2,
        PlaybackSpeed.Speed3 => 4,
        PlaybackSpeed.Speed4 => 5.8,
        PlaybackSpeed.Speed5 => 8,
        _ => 1
    };
}

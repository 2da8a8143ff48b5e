/*
 * Playback speed levels and image scaling modes, either nearest-neighbour or smooth.
 */
namespace INPUT.ViewModels.Ffplay;

public enum PlaybackSpeed
{
    Normal,
    Speed1,
    Speed2,
    Speed3,
    Speed4,
    Speed5,
}

public enum ScalingMode
{
    NearestNeighbor,
    Smooth,
}

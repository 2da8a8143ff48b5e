/*
 * Describes one indexed frame by its two light lists and an optional rolling-shutter direction.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using INPUT.Lightboard;

namespace INPUT.ViewModels.VfrLightboard;

public class VfrFrame : ObservableObject
{
    public int Index { get; init; }

    public IReadOnlyList<VfrLight> Lights { get; init; }

    public IReadOnlyList<VfrLight> RevLights { get; init; }

    /// <summary>
    /// Recomputed on every read rather than stored.
    /// </summary>
    public bool IsValid => VfrFrameExtensions.IsValid(this);

    public RollingShutterBehavior? RollingShutterDirection { get; set; }
}

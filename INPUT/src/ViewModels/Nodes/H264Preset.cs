/*
 * Encoder speed presets ordered from slowest to fastest, VerySlow at 0 through UltraFast at 8,
 * with None last at 9. Each preset carries a display description.
 */
using System.ComponentModel;

namespace INPUT.ViewModels.Nodes;

public enum H264Preset
{
    [Description("Very Slow")]
    VerySlow,

    [Description("Slower")]
    Slower,

    [Description("Slow")]
    Slow,

    [Description("Medium")]
    Medium,

    [Description("Fast")]
    Fast,

    [Description("Faster")]
    Faster,

    [Description("Very Fast")]
    VeryFast,

    [Description("Super Fast")]
    SuperFast,

    [Description("Untra Fast")]
    UltraFast,

    [Description("None")]
    None
}

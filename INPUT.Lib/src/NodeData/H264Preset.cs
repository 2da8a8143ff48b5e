/*
 * Encoder speed presets ordered slowest to fastest, each Value holding the lowercase preset name.
 * None comes last, has a null Value and sits outside that speed order. VerySlow, not None, is the
 * zero default.
 */
using System.ComponentModel;
using INPUT.Common.ComponentModel;

namespace INPUT.Lib.NodeData;

public enum H264Preset
{
    [Description ("Very Slow")]
    [Value ("veryslow")]
    VerySlow,

    [Description ("Slower")]
    [Value ("slower")]
    Slower,

    [Description ("Slow")]
    [Value ("slow")]
    Slow,

    [Description ("Medium")]
    [Value ("medium")]
    Medium,

    [Description ("Fast")]
    [Value ("fast")]
    Fast,

    [Description ("Faster")]
    [Value ("faster")]
    Faster,

    [Description ("Very Fast")]
    [Value ("veryfast")]
    VeryFast,

    [Description ("Super Fast")]
    [Value ("superfast")]
    SuperFast,

    [Description ("Untra Fast")]
    [Value ("ultrafast")]
    UltraFast,

    [Description ("None")]
    [Value (null)]
    None,
}

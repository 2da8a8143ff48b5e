using INPUT.Common.ComponentModel;

namespace INPUT.Lib.Arguments;

/// <summary>
/// An argument for the FFmpeg -vsync (video sync) flag, defined as final in the docs
/// </summary>
public enum VideoSyncOption
{
    /// <summary>
    /// Use -cfr or -vfr depending on what muxer is used
    /// </summary>
    [Value("auto")]
    Auto = 0,

    /// <summary>
    /// Timestamp will be passed through with no changes
    /// </summary>
    [Value("passthrough")]
    Passthrough = 1,

    /// <summary>
    /// Duplicate or drops frames to maintain a constant frame rate
    /// </summary>
    [Value("cfr")]
    Cfr = 2,

    /// <summary>
    /// Timestamps are passed through with no changes. Duplicate frames are removed
    /// if their timestamps are too close together.
    /// </summary>
    [Value("vfr")]
    Vfr = 3,

    /// <summary>
    /// Timestamps are passed through with no changes, but dropped frames are not duplicated to
    /// maintain cfr
    /// </summary>
    [Value("drop")]
    Drop = 4
}

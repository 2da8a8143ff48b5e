using INPUT.Common.ComponentModel;

namespace INPUT.Lib.Arguments;

/// <summary>
/// An <see cref="INodeArgument"/> for the movflags command
/// </summary>
internal class MovFlagsArgument
    : SimpleSwitchArgument
{
    /// <summary>
    /// The options string is passed as the switch value. FastStart is not read here.
    /// </summary>
    public MovFlagsArgument(string options) : base("-movflags", options)
    {
    }

    /// <summary>
    /// Should FFmpeg put the metadata for the video in the beginning of the file instead of the end?
    /// </summary>
    public bool FastStart { get; set; }
}

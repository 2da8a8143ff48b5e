/*
 * Holds shakiness and smoothing values for a video-only argument named vidstab whose emitted
 * filter string is select with no option values.
 */
using System.Collections.Generic;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A placeholder argument for video stabilization
/// </summary>
internal class StabilizePlaceholderArgument
    : BaseComplexFilterArgument
{
    public StabilizePlaceholderArgument(int shakiness, int smoothing)
    {
        Shakiness = shakiness;
        Smoothing = smoothing;
    }

    public int Shakiness { get; }

    public int Smoothing { get; }

    /// <inheritdoc />
    protected override StreamTypes AcceptedInputs { get; } = StreamTypes.Video;

    /// <inheritdoc />
    protected override string FilterName { get; } = "vidstab";

    /// <summary>
    /// Returns a filter string that differs from FilterName.
    /// </summary>
    protected override string GetFilterString()
    {
        return "select";
    }

    /// <summary>
    /// Yields no option values.
    /// </summary>
    protected override IEnumerable<string> GetValues()
    {
        yield break;
    }
}

using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A label that can be used for a complex filter
/// </summary>
public interface IFfmpegFilterComplexLinkLabel
{
    /// <summary>
    /// The label value to use when defining the filter or mapping the output
    /// </summary>
    string FilterLabel { get; }

    /// <summary>
    /// The label value to use when as input to a <see cref="IComplexFilterArgument"/>
    /// or <see cref="Norderio.Ffmpeg.Filters.FilterSpecBase"/>, as input to another complex filter
    /// or when mapping streams from the command line
    /// </summary>
    string MapLabel { get; }

    /// <summary>
    /// The stream types that this label points to.
    /// </summary>
    /// <remarks>
    /// This does not and should not have anything to do with label sink. This defines the
    /// stream components that this label points to, <b>not</b> the stream types it accepts as input.
    /// </remarks>
    StreamTypes StreamTypes { get; }

    /// <summary>
    /// Which input file this label is a child of
    /// </summary>
    int InputFileIndex { get; }
}

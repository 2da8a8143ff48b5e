using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A description of an input
/// </summary>
public interface IFilterComplexInput
{
    /// <summary>
    /// Which input file this label is a child of
    /// </summary>
    int InputFileIndex { get; }

    /// <summary>
    /// The link label for this input
    /// </summary>
    IFfmpegFilterComplexLinkLabel Label { get; }

    /// <summary>
    /// The stream types the label originates from
    /// </summary>
    StreamTypes StreamTypes { get; }
}

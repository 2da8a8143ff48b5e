using System.Collections.Generic;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// An argument that accepts input from complex filter links
/// </summary>
public interface IComplexFilterArgument
{
    /// <summary>
    /// The name of the filter, for debugging and error messages
    /// </summary>
    string FilterName { get; }

    /// <summary>
    /// The input streams
    /// </summary>
    IList<IFfmpegFilterComplexLinkLabel> Inputs { get; }

    /// <summary>
    /// How the argument should deal with inputs not previously grouped with the argument
    /// </summary>
    LabelLinkingStrategy InputLinkStrategy { get; set; }

    /// <summary>
    /// The output streams
    /// </summary>
    IList<IFfmpegFilterComplexLinkLabel> Outputs { get; }

    /// <summary>
    /// Get only the inputs that are accepted by this argument from a list of inputs
    /// </summary>
    IEnumerable<IFilterComplexInput> GetInputStreams(IEnumerable<IFilterComplexInput> inputs);

    /// <summary>
    /// Get an enumerable that produces the output stream types
    /// </summary>
    IEnumerable<StreamTypes> GetOutputStreamTypes();

    /// <summary>
    /// Get the string representation of this node
    /// </summary>
    string GetFilter();
}

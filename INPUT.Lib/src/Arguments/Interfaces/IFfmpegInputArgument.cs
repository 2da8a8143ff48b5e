using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Models;
using Stream = INPUT.Lib.Models.Stream;
using System.Collections.Generic;

namespace INPUT.Lib.Arguments.Interfaces;

/// <summary>
/// An FFmpeg argument that defines input for an execution graph node
/// </summary>
/// <remarks>
/// This interface allows us to search the argument dictionary to find
/// a specific node's input file
/// </remarks>
internal interface IFfmpegInputArgument : IOption, IHaveModifiers
{
    /// <summary>
    /// The input format in which the argument should be passed as input
    /// </summary>
    IInputSource? InputFormat
    {
        get;
    }
        
    /// <summary>
    /// The streams defined in the input file
    /// </summary>
    IReadOnlyList<Stream> Streams
    {
        get;
    }
}

/// <summary>
/// An object that has a <see cref="IHaveModifiers.ModifierArguments"/> list
/// </summary>
internal interface IHaveModifiers
{
    /// <summary>
    /// The modifier arguments for this object
    /// </summary>
    IList<IOption> ModifierArguments { get; }
}

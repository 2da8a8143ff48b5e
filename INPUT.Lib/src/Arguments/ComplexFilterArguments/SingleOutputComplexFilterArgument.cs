using System.Collections.Generic;
using INPUT.Lib.Models;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// A complex filter argument that accepts only single streams
/// </summary>
internal abstract class SingleOutputComplexFilterArgument : BaseComplexFilterArgument
{
    /// <inheritdoc />
    public override IEnumerable<StreamTypes> GetOutputStreamTypes()
    {
        // This always yields exactly one output, of type video.
        yield return StreamTypes.Video;
    }
}

using System.Collections.Generic;

namespace INPUT.Lib.Arguments.ComplexFilterArguments;

/// <summary>
/// An argument that can update the other arguments
/// </summary>
/// <remarks>
/// All complex filters must be input into one large instance of the
/// filter command in order to ensure that labels are correctly updated.
/// This means that we need to be able to update all nodes that are part of a
/// complex filter in order to handle events like a node being updated
/// and suddenly switching from not needing one to needing an input from a complex filter.
/// </remarks>
internal interface IModifyFilterComplex
{
    /// <summary>
    /// Update the input of a collection of nodes
    /// </summary>
    void Update(IList<IComplexFilterArgument> arguments);
}
